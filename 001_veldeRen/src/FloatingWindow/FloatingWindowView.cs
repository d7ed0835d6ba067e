/*
 * Builds the floating window's UI and colours it by ride status. A toggle button shows or hides
 * three state buttons (battery, GPS, internet) and asks the owner to relayout. Tapping any state
 * button brings MainActivity forward. NotifyView maps each status enum to a condition, paints the
 * matching button and records the condition per medium. It then paints the toggle with the worst
 * recorded condition, ranked Error, Warning, Unknown, Ok.
 */
using View = Android.Views.View;
using ImageButton = Android.Widget.ImageButton;
using BatteryState = veldeRen.Domain.Enums.BatteryState;
using System.Diagnostics.CodeAnalysis;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Runtime;
using Android.Views;
using Color = Microsoft.Maui.Graphics.Color;
using Colors = Microsoft.Maui.Graphics.Colors;
using veldeRen.Domain.Enums;
using veldeRen.Application.Models;
using Microsoft.Maui.Platform;

namespace veldeRen.FloatingWindow;

[ExcludeFromCodeCoverage(Justification = "Not real unit testable")]
public class FloatingWindowView
{
    public View Window { get; }

    /// <summary>
    /// The values double as indexes into _faults, so they must stay within 0 to 2 to match the
    /// array's length.
    /// </summary>
    private enum Media
    {
        Battery = 0,
        GPS = 1,
        Internet = 2,
    }

    /// <summary>
    /// These values are what _faults stores. The toggle ranking does not follow this numeric order:
    /// Unknown (3) ranks below Warning (1).
    /// </summary>
    private enum MediaCondition
    {
        Ok = 0,
        Warning = 1,
        Error = 2,
        Unknown = 3,
    }
    
    /// <summary>
    /// The last condition for each medium, indexed by Media. It starts as all zeros, which is Ok,
    /// until the first update.
    /// </summary>
    private readonly int[] _faults = new int[3];
    
    private readonly ImageButton _batteryButton;
    private readonly ImageButton _gpsButton;
    private readonly ImageButton _internetButton;
    private readonly ImageButton _toggleButton;
    /// <summary>
    /// The first tap sets this to true, which makes the state buttons Visible whatever the layout
    /// initially declared.
    /// </summary>
    private bool _isExpanded;

    public FloatingWindowView(Action updateLayout)
    {
        var viewFactory = Android.App.Application.Context!.GetSystemService(Android.App.Application.LayoutInflaterService) as LayoutInflater;
        Window = viewFactory!.Inflate(Resource.Layout.iconfloatingwindow, null)!;

        _toggleButton = Window.FindViewById<ImageButton>(Resource.Id.toggleButton)!;
        _batteryButton = Window.FindViewById<ImageButton>(Resource.Id.batteryButton)!;
        _gpsButton = Window.FindViewById<ImageButton>(Resource.Id.gpsButton)!;
        _internetButton = Window.FindViewById<ImageButton>(Resource.Id.internetButton)!;

        _toggleButton.Click += (_, _) =>
        {
            _isExpanded = !_isExpanded;

            var visibility = _isExpanded ? ViewStates.Visible : ViewStates.Gone;
            _batteryButton.Visibility = visibility;
            _gpsButton.Visibility = visibility;
            _internetButton.Visibility = visibility;
            
            // Showing or hiding buttons changes the wrap-content size, so the overlay must be
            // relaid out for the window to resize.
            updateLayout();
        };
        
        // Each call returns a new handler, but all three open the same activity.
        _batteryButton.Click += StateButtonOnClick();
        _gpsButton.Click += StateButtonOnClick();
        _internetButton.Click += StateButtonOnClick();
    }

    private static EventHandler StateButtonOnClick()
    {
        return (_, _) =>
        {
            var actionView = new Intent(Android.App.Application.Context, typeof(MainActivity));
            // NewTask is needed to start an activity from the application context. ClearTop brings
            // an existing MainActivity in the task forward by clearing the activities above it.
            actionView.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(actionView);
        };
    }

    public void NotifyView(RideStatusDto rideStatusDto)
    {
        // A null DTO fails here, before any button is repainted.
        ArgumentNullException.ThrowIfNull(rideStatusDto, nameof(rideStatusDto));
            
        UpdateBatteryState(rideStatusDto.BatteryState);
        UpdateGpsState(rideStatusDto.LocalizationCollectionState);
        UpdateInternetState(rideStatusDto.LocalizationDataSendState);

        // This runs after all three media are recorded, so the toggle reflects the whole update.
        UpdateToggleButton();
    }

    /// <summary>
    /// An unmapped value throws. Battery is handled first, so a bad GPS or internet value leaves
    /// the battery button changed and the toggle not repainted.
    /// </summary>
    public void UpdateBatteryState(BatteryState batteryState)
    {
        switch (batteryState)
        {
            case BatteryState.BatteryControlLevel:
                UpdateState(Media.Battery, MediaCondition.Warning);
                break;
            case BatteryState.BatteryMinimalLevel:
                UpdateState(Media.Battery, MediaCondition.Error);
                break;
            case BatteryState.PhoneMaximumLevel:
                UpdateState(Media.Battery, MediaCondition.Ok);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(batteryState), batteryState, null);
        }
    }
        
    public void UpdateGpsState(LocalizationCollectionState gpsState)
    {
        switch (gpsState)
        {
            case LocalizationCollectionState.Ok:
                UpdateState(Media.GPS, MediaCondition.Ok);
                break;
            case LocalizationCollectionState.Warning:
                UpdateState(Media.GPS, MediaCondition.Warning);
                break;
            case LocalizationCollectionState.Error:
                UpdateState(Media.GPS, MediaCondition.Error);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(gpsState), gpsState, null);
        }
    }

    private void UpdateInternetState(LocalizationDataSendState internetState)
    {
        switch (internetState)
        {
            case LocalizationDataSendState.Active:
                UpdateState(Media.Internet, MediaCondition.Ok);
                break;
            case LocalizationDataSendState.Interrupted:
                UpdateState(Media.Internet, MediaCondition.Warning);
                break;
            case LocalizationDataSendState.Inactive:
                UpdateState(Media.Internet, MediaCondition.Error);
                break;
            // Only the internet medium can report Unknown, which is shown in grey. Battery and GPS
            // never record it.
            case LocalizationDataSendState.Unknown:
                UpdateState(Media.Internet, MediaCondition.Unknown);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(internetState), internetState, null);
        }
    }

    private void UpdateState(Media media, MediaCondition condition)
    {
        switch (media)
        {
            case Media.Battery:
                UpdateButtonBackgroundColor(_batteryButton, GetColorForCondition(condition));
                _faults[(int)media] = (int)condition;
                break;
            case Media.GPS:
                UpdateButtonBackgroundColor(_gpsButton, GetColorForCondition(condition));
                _faults[(int)media] = (int)condition;
                break;
            case Media.Internet:
                UpdateButtonBackgroundColor(_internetButton, GetColorForCondition(condition));
                _faults[(int)media] = (int)condition;
                break;
            default:
                break;
        }
    }

    private void UpdateToggleButton()
    {
        // Example: faults {0, 3, 1} contain no Error but do contain a Warning, so the toggle turns
        // orange although Unknown has the larger value.
        if (_faults.Any(x => x == (int)MediaCondition.Error))
        {
            UpdateButtonBackgroundColor(_toggleButton, GetColorForCondition(MediaCondition.Error));
        }
        else if (_faults.Any(x => x == (int)MediaCondition.Warning))
        {
            UpdateButtonBackgroundColor(_toggleButton, GetColorForCondition(MediaCondition.Warning));
        }
        else if (_faults.Any(x => x == (int)MediaCondition.Unknown))
        {
            UpdateButtonBackgroundColor(_toggleButton, GetColorForCondition(MediaCondition.Unknown));
        }
        else
        {
            UpdateButtonBackgroundColor(_toggleButton, GetColorForCondition(MediaCondition.Ok));
        }
    }

    private void UpdateButtonBackgroundColor(ImageButton button, Color newColor)
    {
        // Only a GradientDrawable background is recoloured; any other background is left as it is.
        if (button.Background is GradientDrawable drawable)
        {
            drawable.SetColor(newColor.ToPlatform().ToArgb());
        }
    }
    
    private Color GetColorForCondition(MediaCondition condition)
    {
        // The Black fallback is reached only for values outside the four declared conditions.
        return condition switch
        {
            MediaCondition.Ok => Colors.Green,
            MediaCondition.Warning => Colors.Orange,
            MediaCondition.Error => Colors.Red,
            MediaCondition.Unknown => Colors.Gray,
            _ => Colors.Black
        };
    }
}
