using System.Globalization;
using System.Text.Encodings.Web;
using Android.App;
using Android.Content;
using Android.Widget;
using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Mvvm.Messaging;
using Components.MAUI.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace Components.MAUI.Handlers;

public class NoUnderlineDatePickerHandler : DatePickerHandler, IDisposable
{
    Android.App.DatePickerDialog? _dialog;

    public void OnDialogPickerShow() => VirtualView.IsFocused = true;
    public void OnDialogPickerShowRequested() => ((NoUnderlineDatePicker)VirtualView).IsShowingDialog = true ;
    public void OnDialogPickerDismiss()
    {
        VirtualView.IsFocused = false;
        ((NoUnderlineDatePicker)VirtualView).IsShowingDialog = false;
    }
    
    void SendMessage(NoUnderlineDatePicker view) => WeakReferenceMessenger.Default.Send<IDatePickerMessage<DateTime>>(view);
    
    DateTime GetDateTimeToSetOnPicker()
    {
        // Text that does not parse with Format falls back to now when
        // SetDateTimeNowAsDefaultOnPicker is set, and to Date otherwise.
        return 
            DateTime.TryParseExact(PlatformView.Text, VirtualView.Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dt) ? dt :  
            VirtualView is NoUnderlineDatePicker {SetDateTimeNowAsDefaultOnPicker: true} ? DateTime.Now : VirtualView.Date;
    }
    bool _disposed;
        
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Repeated Dispose calls do nothing.
        if(_disposed) return;

        if (disposing)
        {
            _dialog?.Dispose();
        }

        _disposed = true;
    }

    static NoUnderlineDatePickerHandler()
    {
        // The base Maximum and Minimum date mappings are replaced with no-ops. The limits are
        // applied only when the dialog shows.
        Mapper.ModifyMapping<IDatePicker, IDatePickerHandler>(Microsoft.Maui.Controls.DatePicker.MaximumDateProperty.PropertyName, 
            (_, _, _) =>
            {

            });
        Mapper.ModifyMapping<IDatePicker, IDatePickerHandler>(Microsoft.Maui.Controls.DatePicker.MinimumDateProperty.PropertyName, 
            (_, _, _) =>
        {

        });
    }

    /// Provide the callback for the DateChanged event
    public EventHandler<(int Year, int Month, int Day)>? DateChanged { get; set; }
    /// Creates a Native Android Control that inherits from the EditText
    ///     Provides ShowPicker implementation for show the DatePickerDialog
    ///     Sets the RawInputType to no suggestions
    ///     Links the Click event from MauiDatePicker to use showpicker callback (NativePickerOnClick)
    protected override MauiDatePicker CreatePlatformView()
    {
        var datePicker = base.CreatePlatformView();
        datePicker.ShowPicker = ShowPickerDialog;
        datePicker.CustomSelectionActionModeCallback = new CustomSelectionActionModeCallback();
        datePicker.CustomInsertionActionModeCallback = new CustomInsertionActionModeCallback();
        // A transparent tint hides the underline.
        datePicker.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Colors.Transparent.ToAndroid());
        datePicker.SetRawInputType(Android.Text.InputTypes.TextFlagNoSuggestions);
        datePicker.SetHintTextColor(Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.White));
        datePicker.Click += NativePickerOnClick;
        // The placeholder is set as Text, not Hint.
        datePicker.Text = "DD.CC.RRRR";

        
        return datePicker;
    }

  
    /// Provides the showPickerDialog implementation. If the stored DatePickerDialog is already showing,
    ///     do nothing. Otherwise show the dialog with the date to set on the picker.
    void ShowPickerDialog()
    {
        if (VirtualView == null) return;

        // Repeated clicks while the dialog is open must not stack a second Show.
        if (_dialog is { IsShowing: true })
        {
            return;
        }

        var dateTimeToSetOnPicker = GetDateTimeToSetOnPicker();

        // Android dialogs count months from zero, so the month is shifted down by one here, e.g.
        // March (3) becomes 2.
        ShowPickerDialog(dateTimeToSetOnPicker.Year, dateTimeToSetOnPicker.Month - 1, dateTimeToSetOnPicker.Day);
    }

  
    /// Creates the DatePickerDialog on first use.
    ///     Otherwise the stored dialog gets the new date on its ShowEvent.
    ///     After that executes the Show method.
    void ShowPickerDialog(int year, int month, int day)
    {
        if (_dialog == null)
        {
             _dialog = CreateDatePickerDialog(year, month, day);
        }
        else
        {
            // Otherwise, update with the new date once the dialog is shown
            EventHandler? setDateLater = null;
            // A reused dialog gets its date once it is shown. The handler removes itself so it
            // runs only for this one show.
            setDateLater = (_, _) =>
            {
                _dialog.UpdateDate(year, month, day);
                _dialog.ShowEvent -= setDateLater;
            };
            _dialog.ShowEvent += setDateLater;
        }
        
        _dialog.Show();
    }

    /// Provides the NativePickerOnClick event handler.
    ///     Register the showpickerdialog on the OnClick event from the
    ///     PlatformView which links to the ShowPicker method
    void NativePickerOnClick(object? sender, EventArgs e)
    {
        // IsShowingDialog is set before the platform click path calls ShowPicker.
        OnDialogPickerShowRequested();
        PlatformView.OnClick(PlatformView);
    }

    /// Same native DatePickerDialog with custom handlers:
    ///     Event handler for DateSetListener.OnDateSet listener
    ///     Sets OK button listener and provides the callback
    ///     Registers show and dismiss events, to represent the focus/unfocus behavioral
    protected override DatePickerDialog CreateDatePickerDialog(int year, int month, int day)
    {
        var element = VirtualView;
        if (element is not NoUnderlineDatePicker dateTimePickerView)
        {
            // Other virtual views get the base dialog without the OK, show and dismiss hooks.
            return base.CreateDatePickerDialog(year, month, day);
        }

        // The date-set callback is left empty. The chosen date is read in the OK button handler
        // instead.
        _dialog = new DatePickerDialog(Context, (o, e) => { }, year, month, day);
        
        _dialog.DatePicker.SetOnDateChangedListener(new OnDateChangedListener(this));
        _dialog.SetButton("OK", (sender, e) =>
        {
            DatePickerDialog? dialog = (DatePickerDialog?)sender;

            if (dialog != null)
            {
                dateTimePickerView.Date = dialog.DatePicker.DateTime;
            }

            // The message is sent after Date is assigned, so receivers read the confirmed date.
            SendMessage(dateTimePickerView);
        });

        _dialog.ShowEvent += DialogShowEvent;
        _dialog.DismissEvent += DialogDismissEvent;

        return _dialog;
    }

    /// Disconnects the created listeners
    protected override void DisconnectHandler(MauiDatePicker platformView)
    {
        if(_dialog != null)
        {
            _dialog.ShowEvent -= DialogShowEvent;
            _dialog.DismissEvent -= DialogDismissEvent;
            // Clearing the listener drops the Java object's reference back to this handler.
            _dialog.DatePicker.SetOnDateChangedListener(null);
        }
        if (platformView != null)
            platformView.Click -= NativePickerOnClick;

        base.DisconnectHandler(platformView);
    }

    void DialogShowEvent(object? sender, EventArgs e)
    {
        // Limits are reapplied on every show, so Minimum or Maximum changes made since the last
        // show take effect.
        PlatformView.UpdateMaximumDate(VirtualView, _dialog);
        PlatformView.UpdateMinimumDate(VirtualView, _dialog);

        OnDialogPickerShow();
    }

    void DialogDismissEvent(object? sender, EventArgs e) =>  OnDialogPickerDismiss();

    public void Unfocus()
    {
        _dialog?.Dismiss();
    }
    private sealed class OnDateChangedListener : Java.Lang.Object, Android.Widget.DatePicker.IOnDateChangedListener
    {
        private readonly NoUnderlineDatePickerHandler _handler;

        public OnDateChangedListener(NoUnderlineDatePickerHandler handler)
        {
            _handler = handler;
        }
        
        public void OnDateChanged(Android.Widget.DatePicker? view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android passes monthOfYear zero-based, and it is forwarded unchanged, so January
            // arrives as 0.
            _handler?.DateChanged?.Invoke(this, (year, monthOfYear, dayOfMonth));
        }
    }

    public Guid Guid { get; } = Guid.NewGuid();
}
