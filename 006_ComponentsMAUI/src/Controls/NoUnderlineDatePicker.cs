/*
 * Extends DatePicker with IsShowingDialog, which is bound one-way to source so the control pushes
 * the value out to the binding. It also adds a SetDateTimeNowAsDefaultOnPicker flag. It implements
 * IDatePickerMessage by exposing a per-instance Key and the current date as Message.
 */
using System;

using Microsoft.Maui.Controls;

namespace Components.MAUI.Controls;

public class NoUnderlineDatePicker : DatePicker, IDatePickerMessage<DateTime>
{
    public bool IsShowingDialog
    {
        get { return (bool)GetValue(IsShowingDialogProperty); }
        set { SetValue(IsShowingDialogProperty, value); }
    }
    public bool SetDateTimeNowAsDefaultOnPicker
    {
        get { return (bool)GetValue(SetDateTimeNowAsDefaultOnPickerProperty); }
        set { SetValue(SetDateTimeNowAsDefaultOnPickerProperty, value); }
    }

    /// <summary>
    /// Key is unique per instance because it embeds a Guid made once at construction, giving "OK"
    /// followed by that Guid.
    /// </summary>
    public string Key => $"OK{_guid}";
    /// <summary>
    /// Date is nullable, so a null date yields DateTime.MinValue.
    /// </summary>
    public DateTime Message => Date.GetValueOrDefault();

    private readonly Guid _guid = Guid.NewGuid();

    public static readonly BindableProperty IsShowingDialogProperty =
    BindableProperty.Create(nameof(IsShowingDialog), typeof(bool), typeof(NoUnderlineDatePicker), false, BindingMode.OneWayToSource);

    public static readonly BindableProperty SetDateTimeNowAsDefaultOnPickerProperty =
    BindableProperty.Create(nameof(SetDateTimeNowAsDefaultOnPicker), typeof(bool), typeof(NoUnderlineDatePicker), false);

#pragma warning disable CS8618
    public NoUnderlineDatePicker() : base()
#pragma warning restore CS8618
    {
    }

}
