/*
 * Provides styling helpers for a MAUI picker's Android view, each doing nothing on null: one hides
 * the underline tint, the other keeps the text on one line, ends it with an ellipsis and blocks
 * typing.
 */
namespace Components.MAUI.Platforms.Android.Extensions
{
	using Microsoft.Maui.Graphics;
	using Microsoft.Maui.Platform;

	public static class MauiPickerExtensions
	{
		public static void ApplyTransparentUnderline(this MauiPicker picker)
		{
			if (picker is null)
			{
				return;
			}

			// A transparent background tint hides the underline drawn by the native edit text.
			picker.BackgroundTintList = global::Android.Content.Res.ColorStateList.ValueOf(Colors.Transparent.ToPlatform());
		}

		public static void ApplyEllipsizeEnd(this MauiPicker picker)
		{
			if (picker is null)
			{
				return;
			}

			picker.SetSingleLine(true);
			picker.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;
			// With no key listener, the keyboard cannot edit the text.
			picker.KeyListener = null;
		}
	}
}
