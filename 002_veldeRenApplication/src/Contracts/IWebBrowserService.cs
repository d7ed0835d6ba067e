/*
 * Declares opening a URL asynchronously. external defaults to false.
 */
using System.Threading.Tasks;

namespace veldeRen.Application.Contracts;

public interface IWebBrowserService
{
    Task OpenPageAsync(string url, bool external = false);
}
