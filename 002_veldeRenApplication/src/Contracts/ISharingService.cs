/*
 * Declares sharing a piece of text asynchronously.
 */
using System.Threading.Tasks;

namespace veldeRen.Application.Contracts;

public interface ISharingService
{
    Task ShareAsync(string text);
}
