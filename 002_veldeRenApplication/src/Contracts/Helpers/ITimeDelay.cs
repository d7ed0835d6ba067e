/*
 * Wraps an asynchronous delay, given in milliseconds, behind an interface.
 */
using System.Threading.Tasks;

namespace veldeRen.Application.Contracts.Helpers;

public interface ITimeDelay
{
    Task Delay(int milliseconds);
}
