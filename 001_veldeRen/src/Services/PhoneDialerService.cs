using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Contracts;
using Microsoft.Maui.ApplicationModel.Communication;

namespace veldeRen.Services;

/// <summary>
///     Lets the application invoke Telecommunications functions on the device.
/// </summary>
[ExcludeFromCodeCoverage]
public class PhoneDialerService : IPhoneDialerService
{
    /// <summary>Initiates a phone call.</summary>
    /// <param name="number">Phone number</param>
    public void Call(string number)
    {
        // Devices without telephony are silently skipped, so callers get no signal that no call
        // was started.
        if (PhoneDialer.Default.IsSupported)
        {
            PhoneDialer.Default.Open(number);
        }
    }
}
