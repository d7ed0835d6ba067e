/*
 * Extends NoUnderlinePicker with two string bindable properties, SheetTitle and CancelTitle. These
 * hold an action sheet's title and its cancel label, and neither is read in this class.
 */
using Microsoft.Maui.Controls;

namespace Components.MAUI.Controls;
public class NoUnderlineActionSheetPicker : NoUnderlinePicker
{
    public string SheetTitle
    {
        get { return (string)GetValue(SheetTitleProperty); }
        set { SetValue(SheetTitleProperty, value); }
    }

    public string CancelTitle
    {
        get { return (string)GetValue(CancelTitleProperty); }
        set { SetValue(CancelTitleProperty, value); }
    }

    /// <summary>
    /// No default value is given, so both properties start as null.
    /// </summary>
    public static readonly BindableProperty SheetTitleProperty =
   BindableProperty.Create(nameof(SheetTitle), typeof(string), typeof(NoUnderlineActionSheetPicker));

    public static readonly BindableProperty CancelTitleProperty =
      BindableProperty.Create(nameof(CancelTitle), typeof(string), typeof(NoUnderlineActionSheetPicker));
}
