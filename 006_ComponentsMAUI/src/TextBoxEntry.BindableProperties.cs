using Microsoft.Maui.Platform;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Microsoft.Maui.Controls.Shapes;
using Shape = Microsoft.Maui.Controls.Shapes.Shape;
using Microsoft.Maui.Controls.Platform;
using Components.MAUI.Accessibility;
using Components.MAUI.Localization;

namespace Components.MAUI;

/// <summary>
/// Wraps Entry and or Editor Controls into a single TextBoxEntry
/// </summary>
public partial class TextBoxEntry : ContentView, IDisposable
{
    #region Boundable Properties
    /// <summary>
    /// Backing BindableProperties for the <see cref="RequiredText"/>
    /// </summary>
    public static readonly BindableProperty RequiredTextProperty = BindableProperty.Create(
        nameof(RequiredText),
        typeof(string),
        typeof(TextBoxEntry),
        defaultValue: LocalizationResourceManager.Instance["Accessibility_TextBoxEntry_RequiredText"].ToString(),
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: OnSemanticDescriptionPropertyChanged);
    /// <summary>
    /// Backing BindableProperty for ClearButtonDescription
    /// </summary>
    public static readonly BindableProperty ClearButtonDescriptionProperty = BindableProperty.Create(
        nameof(ClearButtonDescription),
        typeof(string),
        typeof(TextBoxEntry),
        defaultValue: LocalizationResourceManager.Instance["Accessibility_TextBoxEntry_ClearButtonDescription"].ToString(),
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: null);
    /// <summary>
    /// Backing BindableProperty for ShowPasswordDescription
    /// </summary>
    public static readonly BindableProperty ShowPasswordDescriptionProperty = BindableProperty.Create(
        nameof(ShowPasswordDescription),
        typeof(string),
        typeof(TextBoxEntry),
        defaultValue: LocalizationResourceManager.Instance["Accessibility_TextBoxEntry_ShowPasswordDescription"].ToString(),
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: null);
    /// <summary>
    /// Backing BindableProperty for HidePasswordDescription
    /// </summary>
    public static readonly BindableProperty HidePasswordDescriptionProperty = BindableProperty.Create(
        nameof(HidePasswordDescription),
        typeof(string),
        typeof(TextBoxEntry),
        defaultValue: LocalizationResourceManager.Instance["Accessibility_TextBoxEntry_HidePasswordDescription"].ToString(),
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: null);

    /// <summary>
    /// Backing BindableProperty for the <see cref="IsRequired"/>
    /// </summary>
    public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(
        nameof(IsRequired),
        typeof(bool),
        typeof(TextBoxEntry),
        defaultValue: false,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: OnSemanticDescriptionPropertyChanged);

    /// <summary>
    /// Backing BindableProperty for the <see cref="LabelText"/>
    /// </summary>
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(TextBoxEntry), null, BindingMode.TwoWay, propertyChanged: LabelChanged);
    /// <summary>
    /// Backing BindableProperty for <see cref="LabelStyle"/>
    /// </summary>
    public static readonly BindableProperty LabelStyleProperty = BindableProperty.Create(nameof(LabelStyle), typeof(Style), typeof(TextBoxEntry), null);
    /// <summary>
    /// Backing BindableProperty for <see cref="IsLabelVisible"/>
    /// </summary>
    public static readonly BindableProperty IsLabelVisibleProperty = BindableProperty.Create(nameof(IsLabelVisible), typeof(bool), typeof(TextBoxEntry), false);

    /// <summary>
    /// Backing BindableProperty for <see cref="LabelTextStyle"/>
    /// </summary>
    public static readonly BindableProperty LabelTextStyleProperty = BindableProperty.Create(nameof(LabelTextStyle), typeof(Style), typeof(TextBoxEntry), null);

    /// <summary>
    /// Backing BindableProperty for <see cref="UnfocusCommand"/>
    /// </summary>
    public static readonly BindableProperty UnfocusCommandProperty = BindableProperty.Create(nameof(UnfocusCommand), typeof(System.Windows.Input.ICommand), typeof(TextBoxEntry), null, BindingMode.TwoWay, propertyChanged: null);

    /// <summary>
    /// Backing BindableProperty for <see cref="UnfocusCommandParameter"/>
    /// </summary>
    public static readonly BindableProperty UnfocusCommandParameterProperty = BindableProperty.Create(nameof(UnfocusCommandParameter), typeof(object), typeof(TextBoxEntry), null, propertyChanged: null);

    /// <summary>
    /// Backing BindableProperty for <see cref="ErrorTextStyle"/>
    /// </summary>
    public static readonly BindableProperty ErrorTextStyleProperty = BindableProperty.Create(nameof(ErrorTextStyle), typeof(Style), typeof(TextBoxEntry), null);
    /// <summary>
    /// Backing BindableProperty for <see cref="ErrorText"/>
    /// </summary>
    public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(TextBoxEntry), null, propertyChanged: ErrorTextChanged);
    /// <summary>
    /// Backing BindableProperty for <see cref="IsErrorTextVisible"/>
    /// </summary>
    public static readonly BindableProperty IsErrorTextVisibleProperty = BindableProperty.Create(nameof(IsErrorTextVisible), typeof(bool), typeof(TextBoxEntry), false, 
        propertyChanged: IsErrorTextVisiblePropertyChanged);

    /// <summary>
    /// Backing BindableProperty for <see cref="HintTextStyle"/>
    /// </summary>
    public static readonly BindableProperty HintTextStyleProperty = BindableProperty.Create(nameof(HintTextStyle), typeof(Style), typeof(TextBoxEntry), null);

    /// <summary>
    /// Backing BindableProperty for <see cref="HintText"/>
    /// </summary>
    public static readonly BindableProperty HintTextProperty = BindableProperty.Create(nameof(HintText), typeof(string), typeof(TextBoxEntry), null, propertyChanged: HintTextChanged);

    /// <summary>
    /// Backing BindableProperty for <see cref="IsHintTextVisible"/>
    /// </summary>
    public static readonly BindableProperty IsHintTextVisibleProperty = BindableProperty.Create(nameof(IsHintTextVisible), typeof(bool), typeof(TextBoxEntry), false);

    /// <summary>
    /// Backing BindableProperty for <see cref="PlaceholderColor"/>
    /// </summary>
    public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Microsoft.Maui.Graphics.Color), typeof(TextBoxEntry), null);

    /// <summary>
    /// Backing BindableProperty for <see cref="TextFontFamily"/> 
    /// </summary>
    public static readonly BindableProperty TextFontFamilyProperty = BindableProperty.Create(nameof(TextFontFamily), typeof(string), typeof(TextBoxEntry), null);

    /// <summary>
    /// Backing BindableProperty for <see cref="TextFontSize"/> 
    /// </summary>
    public static readonly BindableProperty TextFontSizeProperty = BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(TextBoxEntry), 14.0d);

    /// <summary>
    /// Backing BindableProperty for <see cref="TextColor"/> 
    /// </summary>
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Microsoft.Maui.Graphics.Color), typeof(TextBoxEntry), null,
        propertyChanged: TextColorChanged);

    /// <summary>
    /// Backing BindableProperty for <see cref="IsError"/>
    /// </summary>
    public static readonly BindableProperty IsErrorProperty = BindableProperty.Create(nameof(IsError), typeof(bool), typeof(TextBoxEntry), null, propertyChanged: IsErrorPropertyChanged);

    /// <summary>
    /// Backing BindableProperty for <see cref="TextBoxEntryValue"/>
    /// </summary>
    public static readonly BindableProperty TextBoxEntryValueProperty = BindableProperty.Create(nameof(TextBoxEntryValue), typeof(string), typeof(TextBoxEntry), null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnSemanticDescriptionPropertyChanged);

    /// <summary>
    /// Backing BindableProperty for <see cref="Microsoft.Maui.Controls.Entry.Placeholder"/>
    /// </summary>
    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(TextBoxEntry), default(string), BindingMode.TwoWay);

    /// <summary>
    /// Backing BindableProperty for <see cref="IsPassword"/>
    /// </summary>
    public static readonly BindableProperty IsPasswordProperty =
        BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(TextBoxEntry), default(bool), BindingMode.OneWay, propertyChanged: IsPasswordPropertyChanged);

    /// <summary>
    /// Backing BindableProperty for <see cref="Icon"/>
    /// </summary>
    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string), typeof(TextBoxEntry), default(string), BindingMode.OneWay, propertyChanged: IconPropertyChanged);

    /// <summary>
    /// Backing BindableProperty for <see cref="Disabled"/>
    /// </summary>
    public static readonly BindableProperty DisabledProperty =
        BindableProperty.Create(nameof(Disabled), typeof(bool), typeof(TextBoxEntry), default(bool), BindingMode.OneWay, propertyChanged: DisabledPropertyChanged);

    /// <summary>
    /// Backing BindableProperty for <see cref="Keyboard"/>
    /// </summary>
    public static readonly BindableProperty KeyboardProperty =
        BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(TextBoxEntry), default(Keyboard), BindingMode.OneWay, propertyChanged: OnKeyboardPropertyChanged);

    /// <summary>
    /// Backing BindableProperty for <see cref="Padding"/>
    /// </summary>
    public static readonly BindableProperty PaddingProperty =
                BindableProperty.Create(
                    propertyName: nameof(Padding),
                    returnType: typeof(Thickness),
                    declaringType: typeof(TextBoxEntry),
                    defaultValue: Microsoft.Maui.Devices.DeviceInfo.Current.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS ? new Thickness(16, 2, 8, 2) : new Thickness(16, 2, 10, 2),
                    defaultBindingMode: BindingMode.OneWay,
                    propertyChanged: null);

    /// <summary>
    /// Backing BindableProperty for <see cref="ReturnType"/>
    /// </summary>
    public static readonly BindableProperty ReturnTypeProperty = BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(TextBoxEntry), ReturnType.Done, BindingMode.OneWay);

    /// <summary>
    /// Backing BindableProperty for <see cref="MaxLength"/>
    /// </summary>
    public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(TextBoxEntry), 160, BindingMode.OneWay);

    /// <summary>
    /// Backing BindableProperty for <see cref="TextChangedCommand"/>
    /// </summary>
    public static readonly BindableProperty TextChangedCommandProperty = BindableProperty.Create(nameof(TextChangedCommand), typeof(System.Windows.Input.ICommand), typeof(TextBoxEntry), null, BindingMode.TwoWay);

    /// <summary>
    /// Backing BindableProperty for <see cref="TextChangedCommandParameter"/>
    /// </summary>
    public static readonly BindableProperty TextChangedCommandParameterProperty = BindableProperty.Create(nameof(TextChangedCommandParameter), typeof(object), typeof(TextBoxEntry));

    /// <summary>
    /// Backing BindableProperty for <see cref="EntryCompletedCommand"/>
    /// </summary>
    public static readonly BindableProperty EntryCompletedCommandProperty = BindableProperty.Create(nameof(EntryCompletedCommand), typeof(System.Windows.Input.ICommand), typeof(TextBoxEntry), null, BindingMode.TwoWay);

    /// <summary>
    /// Backing BindableProperty for <see cref="EntryCompletedCommandParameter"/>
    /// </summary>
    public static readonly BindableProperty EntryCompletedCommandParameterProperty = BindableProperty.Create(nameof(EntryCompletedCommandParameter), typeof(object), typeof(TextBoxEntry));

    /// <summary>
    /// Backing BindableProperty for <see cref="FocusAfterComplete"/>
    /// </summary>
    public static readonly BindableProperty FocusAfterCompleteProperty = BindableProperty.Create(nameof(FocusAfterComplete), typeof(bool), typeof(TextBoxEntry), null);

    /// <summary>
    /// Backing BindableProperty for <see cref="Accessibility.Role"/>
    /// </summary>
    public static readonly BindableProperty RoleProperty = BindableProperty.Create(nameof(Role), typeof(global::Components.MAUI.Accessibility.Role), typeof(TextBoxEntry), global::Components.MAUI.Accessibility.Role.Default, BindingMode.OneWay, propertyChanged: RolePropertyChanged);

    /// <summary>
    /// Backing BindableProperty for <see cref="TapCommand"/>
    /// </summary>
    public static readonly BindableProperty TapCommandProperty =
        BindableProperty.Create(nameof(TapCommand), typeof(System.Windows.Input.ICommand), typeof(TextBoxEntry), null, BindingMode.OneWay, propertyChanged: null);

    /// <summary>
    /// Backing BindableProperty for <see cref="TapCommandParameter"/>
    /// </summary>
    public static readonly BindableProperty TapCommandParameterProperty = BindableProperty.Create(nameof(TapCommandParameter), typeof(object), typeof(TextBoxEntry), null);

    /// <summary>
    /// Backing BindableProperty for <see cref="IsFocusable"/>
    /// </summary>
    public static readonly BindableProperty IsFocusableProperty = BindableProperty.Create(nameof(IsFocusable), typeof(bool), typeof(TextBoxEntry), true);

    /// <summary>
    /// Backing BindableProperty for <see cref="ClearButtonVisible"/>
    /// </summary>
    public static readonly BindableProperty ClearButtonVisibleProperty = BindableProperty.Create(nameof(ClearButtonVisible), typeof(bool), typeof(TextBoxEntry), true);

    /// <summary>
    /// Backing BindableProperty for <see cref="DisabledStyleVisible"/>
    /// </summary>
    public static readonly BindableProperty DisabledStyleVisibleProperty = BindableProperty.Create(nameof(DisabledStyleVisible), typeof(bool), typeof(TextBoxEntry), true, propertyChanged: DisabledStyleVisiblePropertyChanged);

    /// <summary>
    /// Backing BindableProperty for <see cref="DisabledIconVisible"/>
    /// </summary>
    public static readonly BindableProperty DisabledIconVisibleProperty = BindableProperty.Create(nameof(DisabledIconVisible), typeof(bool), typeof(TextBoxEntry), true);

    /// <summary>
    /// Backing BindableProperty for <see cref="AllowedCharacters"/>
    /// </summary>
    public static readonly BindableProperty AllowedCharactersProperty = BindableProperty.Create(propertyName: nameof(AllowedCharacters), returnType: typeof(string), declaringType: typeof(TextBoxEntry), defaultBindingMode: BindingMode.OneWay, defaultValue: "0123456789,.", propertyChanged: OnAllowedCharactersPropertyChanged);

    /// <summary>
    /// Backing BindableProperty for <see cref="CustomSemanticDescriptionProperty"/>
    /// </summary>
    public static readonly BindableProperty CustomSemanticDescriptionProperty = BindableProperty.Create(
    propertyName: nameof(CustomSemanticDescription),
    returnType: typeof(string),
    declaringType: typeof(TextBoxEntry),
    defaultValue: null,
    propertyChanged: OnSemanticDescriptionPropertyChanged);

    /// <summary>
    /// Allow leading space to be entered
    /// </summary>
    public static readonly BindableProperty LeadingSpaceAllowedProperty = BindableProperty.Create(
        nameof(LeadingSpaceAllowed), typeof(bool), typeof(TextBoxEntry), true, BindingMode.OneWay, propertyChanged: LeadingSpaceAllowedPropertyChanged);

    /// <summary>
    /// Backing BindableProperty for <see cref="ExtendedButtonAreaSize"/>
    /// </summary>
    public static readonly BindableProperty ExtendedButtonAreaSizeProperty = BindableProperty.Create(
    propertyName: nameof(ExtendedButtonAreaSize),
    returnType: typeof(double),
    declaringType: typeof(TextBoxEntry),
    defaultValue: 0.0d);
    #endregion
}
