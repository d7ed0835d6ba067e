/*
 * Supplies a fixed relative path, one directory above the working directory, as the database file
 * name.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class OptionalDatabaseFileNameService : IOptionalDatabaseFileNameService
{
    public string GetDatabaseFileName()
    {
        return "../data.realm";
    }
}
