/*
 * Holds the file name under which the Realm database is stored.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.Constants;

[ExcludeFromCodeCoverage]
public static class DatabaseConstants
{
    public const string DatabaseFileName = "MauiDatabase.realm";
}
