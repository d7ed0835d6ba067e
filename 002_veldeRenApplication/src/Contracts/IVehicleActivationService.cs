/*
 * Declares vehicle activation that reports success or failure through callbacks. start defaults to
 * true.
 */
using System;
using System.Threading.Tasks;

namespace veldeRen.Application.Contracts;

public interface IVehicleActivationService
{
    Task ActivateAsync(Action onActivationSucceeded, Action onActivationFailed, bool start = true);
}
