using System;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging;
using Components.MAUI.Accessibility;
using Components.MAUI.Behaviors;
using Components.MAUI.Controls.Entries;
using Components.MAUI.Enums.Common;
using Components.MAUI.Extensions;
using Components.MAUI.Messages;
using Components.MAUI.Providers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace Components.MAUI;

public partial class TextBoxEntry : ContentView, IDisposable
{
	/// <summary>
	/// When the new keyboard is Numeric, a CultureInfoSeparatorBehavior limited to digits, comma
	/// and period is added to the inner entry. Any other non-null keyboard calls RemoveBehavior for
	/// that type. A null keyboard or a missing entry leaves the behaviors unchanged.
	/// </summary>
	private static void OnKeyboardPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		if (!(bindable is TextBoxEntry textBox))
		{
			return;
		}
		Microsoft.Maui.Controls.Entry entry = textBox.TextEntry;
		if (entry == null)
		{
			return;
		}
		Microsoft.Maui.Keyboard keyboard = newValue as Microsoft.Maui.Keyboard;
		if (keyboard != null)
		{
			if (keyboard == Microsoft.Maui.Keyboard.Numeric)
			{
				CultureInfoSeparatorBehavior behavior = new CultureInfoSeparatorBehavior("0123456789,.");
				try
				{
					entry.Behaviors.Add(behavior);
					return;
				}
				finally
				{
					((IDisposable)behavior)?.Dispose();
				}
			}
			entry.RemoveBehavior<CultureInfoSeparatorBehavior>();
		}
	}

	/// <summary>
	/// The NoLeadingSpaceBehavior instance is kept in _behavior so it can be removed later.
	/// Disallowing leading spaces removes any earlier instance before adding a new one, so at most
	/// one instance from this field is on the entry. Allowing them removes it but leaves the field
	/// set.
	/// </summary>
	private static void LeadingSpaceAllowedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		if (!(bindable is TextBoxEntry textBox))
		{
			return;
		}
		bool allowed = (bool)newValue;
		if (allowed)
		{
			if (textBox._behavior != null)
			{
				textBox.TextEntry.Behaviors.Remove(textBox._behavior);
			}
		}
		else
		{
			if (textBox._behavior != null)
			{
				textBox.TextEntry.Behaviors.Remove(textBox._behavior);
			}
			textBox._behavior = new NoLeadingSpaceBehavior();
			textBox.TextEntry.Behaviors.Add(textBox._behavior);
		}
	}

	/// <summary>
	/// When disabled, the border is dimmed to 0.38 opacity. The password show/hide buttons are
	/// hidden only when IsPassword is true. The disabled icon shows only if DisabledIconVisible is
	/// also true. When Role is Button, the entry's IsEnabled is not touched.
	/// </summary>
	private void ApplyDisabledStyle(bool disabled)
	{
		InputDisabledIcon.IsVisible = disabled && DisabledIconVisible;
		if (IsPassword)
		{
			ShowHideImageButtons.IsVisible = !disabled;
		}
		((VisualElement)InputBorder).Opacity = (disabled ? 0.38 : 1.0);
		if (Role != global::Components.MAUI.Accessibility.Role.Button)
		{
			((VisualElement)TextEntry).IsEnabled = !disabled;
		}
	}

	/// <summary>
	/// Focused and Errored both pass -0.5 to Padding.ModifyAll along with their own border styles.
	/// Every other state uses the plain border style and 0.0.
	/// </summary>
	private void SetBorderState(ControlState state)
	{
		switch (state)
		{
		case ControlState.Focused:
			InputBorder.Style = StylesProvider.BorderFocused;
			InputBorder.Padding = Padding.ModifyAll(-0.5);
			break;
		case ControlState.Errored:
			InputBorder.Style = StylesProvider.BorderErrored;
			InputBorder.Padding = Padding.ModifyAll(-0.5);
			break;
		default:
			InputBorder.Style = StylesProvider.Border;
			InputBorder.Padding = Padding.ModifyAll(0.0);
			break;
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// The focus handlers are unhooked only on the explicit Dispose path. The _disposed flag makes
	/// repeated calls do nothing.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (!_disposed)
		{
			if (disposing)
			{
				((VisualElement)TextEntry).Focused -= OnInputFocused;
				((VisualElement)TextEntry).Unfocused -= OnInputUnfocused;
			}
			_disposed = true;
		}
	}

	private void TextEntry_OnFocused(object sender, FocusEventArgs e)
	{
		((IMessenger)WeakReferenceMessenger.Default).Send(new EntryFocused(TextEntry));
	}

	/// <summary>
	/// The completed command runs only when one is set, and FocusAfterComplete is checked only in
	/// that case. Semantic focus is set every time. On Android the entry then also loses input
	/// focus.
	/// </summary>
	private void TextEntry_OnCompleted(object sender, EventArgs e)
	{
		if (EntryCompletedCommand != null)
		{
			EntryCompletedCommand.Execute(EntryCompletedCommandParameter);
			if (FocusAfterComplete)
			{
				((VisualElement)TextEntry).Focus();
			}
		}
		((IView)TextEntry).SetSemanticFocus();
		if (DeviceInfo.Platform == DevicePlatform.Android)
		{
			((VisualElement)TextEntry).Unfocus();
		}
	}

	/// <summary>
	/// Taps are ignored while the view is disabled. When TapCommand is set, it replaces the default
	/// of focusing the entry, and it runs only if CanExecute allows it.
	/// </summary>
	private void GridOnTapped(object sender, TappedEventArgs e)
	{
		if (!base.IsEnabled)
		{
			return;
		}
		if (TapCommand != null)
		{
			if (TapCommand.CanExecute(TapCommandParameter))
			{
				TapCommand.Execute(TapCommandParameter);
			}
		}
		else
		{
			((VisualElement)TextEntry).Focus();
		}
	}

	private void SetControlState(ControlState controlState)
	{
		InputBorder.SetState(Padding, controlState);
	}

	/// <summary>
	/// Any existing separator behavior is removed first, and then a new one is built from the new
	/// value. A value that is not a string becomes null.
	/// </summary>
	private static void OnAllowedCharactersPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		Microsoft.Maui.Controls.Entry entry;
		if (!(bindable is TextBoxEntry textBox) || (entry = textBox.TextEntry) == null)
		{
			return;
		}
		entry.RemoveBehavior<CultureInfoSeparatorBehavior>();
		CultureInfoSeparatorBehavior behavior = new CultureInfoSeparatorBehavior(newValue as string);
		try
		{
			entry.Behaviors.Add(behavior);
		}
		finally
		{
			((IDisposable)behavior)?.Dispose();
		}
	}

	/// <summary>
	/// A size of zero leaves margins and paddings as they are. For a size of 8, the clear button
	/// and the password button area get margin (-8,0) and padding (8,0). This widens their tap area
	/// by 8 on the left and right, while the negative margin offsets the growth in layout.
	/// </summary>
	private void SetExtendedButtonArea()
	{
		if (ExtendedButtonAreaSize != 0.0)
		{
			Thickness margin = new Thickness(0.0 - ExtendedButtonAreaSize, 0.0);
			Thickness padding = new Thickness(ExtendedButtonAreaSize, 0.0);
			((View)ClearIconSvgBtn).Margin = margin;
			ClearIconSvgBtn.Padding = padding;
			ShowHideImageButtons.Margin = margin;
			ShowPasswordButton.Padding = padding;
			HidePasswordButton.Padding = padding;
		}
	}
}
