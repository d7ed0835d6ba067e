/*
 * Shakes the page's PIN pad whenever a ShakePinPadEvent is published, while the page is visible.
 * OnAppearing subscribes through the Prism event aggregator and OnDisappearing removes that
 * subscription, and the handler shakes whichever pad matches the screen orientation.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using veldeRen.Classes.Base;
using veldeRen.Events.Common.SetPin;
using Prism.Events;
using Prism.Ioc;

namespace veldeRen.Views.Configuration;

[ExcludeFromCodeCoverage]
public partial class SetPin : VeldeRenPage
{
    private IEventAggregator _eventAggregator;
    private SubscriptionToken _shakePinPadEventSubscriptionToken;

    public SetPin()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        _eventAggregator = ContainerLocator.Current.Resolve<IEventAggregator>();
        // The token is kept so OnDisappearing can remove exactly this subscription.
        _shakePinPadEventSubscriptionToken = _eventAggregator.GetEvent<ShakePinPadEvent>().Subscribe(ShakePinPadComponent);
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        // Depends on OnAppearing having run first, since that is where _eventAggregator is
        // assigned.
        _eventAggregator.GetEvent<ShakePinPadEvent>().Unsubscribe(_shakePinPadEventSubscriptionToken);
        base.OnDisappearing();
    }

    private void ShakePinPadComponent()
    {
        Shake(DeviceDisplay.Current.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? PinPadComponentPortrait : PinPadComponentLandscape);
    }

    private void Shake(global::Components.MAUI.PinPad pinPad)
    {
        // The animation is queued on the UI thread, whichever thread published the event.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            // Six 50 ms steps with shrinking offsets (15, 10, 5) give a damped shake of about 300
            // ms.
            await pinPad.TranslateTo(-15, 0, 50);
            await pinPad.TranslateTo(15, 0, 50);
            await pinPad.TranslateTo(-10, 0, 50);
            await pinPad.TranslateTo(10, 0, 50);
            await pinPad.TranslateTo(-5, 0, 50);
            await pinPad.TranslateTo(5, 0, 50);

            // Puts the pad back at its resting position after the last step.
            pinPad.TranslationX = 0;
        });
    }
}
