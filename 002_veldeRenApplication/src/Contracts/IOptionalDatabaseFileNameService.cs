/*
 * Supplies a database file name as a string.
 */
namespace veldeRen.Application.Contracts;

public interface IOptionalDatabaseFileNameService
{
    string GetDatabaseFileName();
}
