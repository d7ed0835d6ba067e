/*
 * Shows a modal Android dialog as an on-screen overlay, built from an inflated layout with a
 * title, a message, a cancel button, a main action button and an optional outlined secondary
 * action. Show stores the texts and handlers in properties before handing off to the base overlay,
 * so CreateOverlayView can read them when it builds the AlertDialog. AttachOverlayToParent then
 * displays that dialog. Each button click, and a back press when enabled, runs the same sequence:
 * hide (which dismisses the dialog and drops it and the back callback), invoke the caller's
 * handler, then Clean. A generic listener at the end forwards an Android dismiss to the overlay's
 * Hide(true).
 */
namespace Components.MAUI.Platforms.Android.Components
{
	using System;
	using System.Text.RegularExpressions;
	using global::Android.App;
	using global::Android.Content;
	using global::Android.Graphics;
	using global::Android.Graphics.Drawables;
	using global::Android.Views;
	using global::Android.Widget;
	using AndroidX.AppCompat.App;
	using AndroidX.Core.View;
	using global::Components.MAUI.Constants;
	using global::Components.MAUI.Interfaces;
	using global::Components.MAUI.Others;
	using global::Components.MAUI.Platforms.Android.Extensions;
	using Microsoft.Maui.Platform;
	using AndroidColor = global::Android.Graphics.Color;
	using DialogAlert = AndroidX.AppCompat.App.AlertDialog;
	using R = _Microsoft.Android.Resource.Designer.Resource;

	public class Dialog : Abstact.AndroidOnScreenOverlay, IDialog
	{
		/// <summary>
		/// Created only when CancelOnBackPressed is set, and disposed and cleared in
		/// DetachOverlayFromParent.
		/// </summary>
		private ActionOnBackPressedCallback _backKeyCallback;
		/// <summary>
		/// Null until CreateOverlayView runs and again after DetachOverlayFromParent.
		/// </summary>
		private DialogAlert _platformDialog;

		public EventHandler ActionButtonEventHandler { get; set; }
		public EventHandler SecondaryActionButtonEventHandler { get; set; }
		public EventHandler CancelButtonEventHandler { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public string ActionButtonAccessibilityLabel { get; set; }
		public string ActionButtonTitle { get; set; }
		public string SecondaryActionButtonTitle { get; set; }
		public string CancelButtonTitle { get; set; }
		public bool CancelOnBackPressed { get; set; }

		/// <summary>
		/// Every argument overwrites its property, including the optional ones, so a reused
		/// instance never keeps handlers or titles from an earlier call.
		/// </summary>
		public void Show(Microsoft.Maui.IView anchor, string title, string description, string actionButtonTitle, string cancelButtonTitle, EventHandler actionButtonAction, EventHandler cancelAction = null, string actionButtonAccessibilityLabel = null, bool cancelOnBackPressed = false, EventHandler secondaryActionButtonAction = null, string secondaryActionButtonTitle = null)
		{
			Title = title;
			Description = description;
			ActionButtonTitle = actionButtonTitle;
			SecondaryActionButtonTitle = secondaryActionButtonTitle;
			CancelButtonTitle = cancelButtonTitle;
			ActionButtonEventHandler = actionButtonAction;
			SecondaryActionButtonEventHandler = secondaryActionButtonAction;
			CancelButtonEventHandler = cancelAction;
			ActionButtonAccessibilityLabel = actionButtonAccessibilityLabel;
			CancelOnBackPressed = cancelOnBackPressed;

			base.Show(anchor, true);
		}

		public void Hide()
		{
			// Dismisses the dialog before Clean runs, the same order the button handlers use.
			PerformHidingAnimation();
			(this as IDialog).Clean();
		}

		protected override void CreateOverlayView()
		{
			var mauiContext = GetMauiActivity();
			var view = mauiContext.LayoutInflater.Inflate(R.Layout.layout_dialog, null);

			SetTitle(view);
			SetMessage(view);
			SetCancelButton(view);

			// The secondary button is configured only when both a handler and a non-empty title
			// exist; otherwise the layout's button is left as inflated.
			if (SecondaryActionButtonEventHandler != null && !string.IsNullOrEmpty(SecondaryActionButtonTitle))
			{
				SetSecondaryActionButton(view);
			}

			SetActionButton(view);

			using var builder = new DialogAlert.Builder(mauiContext);
			// SetCancelable(false) stops Android from closing the dialog on back or an outside
			// touch, so a back press is handled only by the callback registered in
			// AttachOverlayToParent.
			_platformDialog = builder.SetCancelable(false)?.SetView(view)?.Create();
		}

		protected override void AttachOverlayToParent()
		{
			_platformDialog?.Show();

			if (CancelOnBackPressed)
			{
				_backKeyCallback = new ActionOnBackPressedCallback(() =>
				{
					PerformHidingAnimation();
					CancelButtonEventHandler?.Invoke(_platformDialog, EventArgs.Empty);
					(this as IDialog)?.Clean();
				});

				// The callback is added to the dialog's own dispatcher, so it only sees back
				// presses while this dialog is showing.
				_platformDialog?.OnBackPressedDispatcher.AddCallback(_backKeyCallback);
			}

			base.AttachOverlayToParent();
		}

		protected override void DetachOverlayFromParent()
		{
			// The callback is disposed before the dialog is dismissed, so a back press can no
			// longer reach a dialog that is being torn down.
			_backKeyCallback?.Dispose();
			_backKeyCallback = null;

			_platformDialog?.Dismiss();
			_platformDialog = null;

			base.DetachOverlayFromParent();
		}

		protected override void PerformShowingAnimation()
		{
			base.PerformShowingAnimation();
			// The base animation runs first, then the dialog is shown.
			AttachOverlayToParent();
		}

		protected override void PerformHidingAnimation(Action completion = null)
		{
			base.PerformHidingAnimation(completion);
			// Dismissal follows the base hiding animation, and Hide and every click path reach
			// DetachOverlayFromParent through here.
			DetachOverlayFromParent();
		}

		private void SetTitle(View view)
		{
			if (view?.FindViewById<TextView>(R.Id.dialog_title) is not { } titleView)
			{
				return;
			}

			titleView.Typeface = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "Montserrat-Bold.ttf");
			titleView.SetTextColor(ColorsConstants.PrimaryTextColor.ToPlatform());
			titleView.Text = Title;
			titleView.ContentDescription = Title;
			titleView.Focusable = true;
			titleView.ImportantForAccessibility = ImportantForAccessibility.Yes;
			ViewCompat.SetAccessibilityHeading(titleView, true);
		}

		private void SetMessage(View view)
		{
			if (view?.FindViewById<TextView>(R.Id.dialog_message) is not { } messageView)
			{
				return;
			}

			messageView.Typeface = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "Montserrat-Regular.ttf");
			messageView.SetTextColor(ColorsConstants.PrimaryTextColor.ToPlatform());

			// With no description, the text and content description keep the layout's defaults,
			// while the font and colour are still applied.
			if (String.IsNullOrEmpty(Description))
			{
				return;
			}

			messageView.Text = Description;
			// Line breaks are flattened for the accessibility text only, so "A\r\nB" is read as "A
			// B" while the visible text keeps its break.
			var sanitizedText = Regex.Replace(Description, @"\r?\n", " ");
			messageView.ContentDescription = sanitizedText;
		}

		private void SetCancelButton(View view)
		{
			if (view?.FindViewById<Button>(R.Id.dialog_button_cancel) is not { } cancelButton)
			{
				return;
			}

			cancelButton.SetBackgroundColor(AndroidColor.Transparent);
			cancelButton.SetTextColor(ColorsConstants.ErrorColor.ToPlatform());
			cancelButton.Typeface = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "Montserrat-Medium.ttf");
			// A fresh handler is attached each time a view is built, and every view comes from a
			// new inflation, so handlers do not stack.
			cancelButton.Click += (sender, args) =>
			{
				PerformHidingAnimation();
				CancelButtonEventHandler?.Invoke(sender, args);
				(this as IDialog)?.Clean();
			};
			cancelButton.Text = CancelButtonTitle;
		}

		private void SetActionButton(View view)
		{
			if (GetActionButton(view, R.Id.dialog_button_action, ActionButtonTitle, ActionButtonEventHandler) is not { } button)
			{
				return;
			}

			button.SetBackgroundColor(ColorsConstants.FocusColor.ToPlatform());
			button.SetTextColor(ColorsConstants.WhiteColor.ToPlatform());
			button.ContentDescription = ActionButtonAccessibilityLabel;
		}

		private void SetSecondaryActionButton(View view)
		{
			if (GetActionButton(view, R.Id.dialog_button_secondary_action,
				SecondaryActionButtonTitle, SecondaryActionButtonEventHandler) is not { } button)
			{
				return;
			}

			// The outline is drawn in pixels: a 6-wide FocusColor stroke with corner radius 4 over
			// a transparent fill.
			var outlineDrawable = new GradientDrawable();
			outlineDrawable.SetShape(ShapeType.Rectangle);
			outlineDrawable.SetColor(AndroidColor.Transparent);
			outlineDrawable.SetStroke(6, ColorsConstants.FocusColor.ToPlatform());
			outlineDrawable.SetCornerRadius(4);
			// The tint list is cleared so the theme tint cannot recolour the outline drawable.
			button.BackgroundTintList = null;
			button.Visibility = ViewStates.Visible;
			button.SetBackgroundDrawable(outlineDrawable);
			button.SetTextColor(ColorsConstants.FocusColor.ToPlatform());
		}

		/// <summary>
		/// Returns null when the view or the button id is missing, which makes the callers skip
		/// their styling. The click handler hides the dialog before calling clickHandler.
		/// </summary>
		private Button GetActionButton(View view, int buttonId, string text, EventHandler clickHandler = null)
		{
			if (view?.FindViewById<Button>(buttonId) is not { } button)
			{
				return null;
			}

			button.Text = text;
			button.Typeface = Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "Montserrat-Bold.ttf");
			button.Click += (sender, args) =>
			{
				PerformHidingAnimation();
				clickHandler?.Invoke(sender, args);
				(this as IDialog).Clean();
			};

			return button;
		}
	}

	/// <summary>
	/// Adapts an Android dismiss callback to an overlay by calling Hide(true) on it. It does
	/// nothing when the overlay is null.
	/// </summary>
	public class OnScreenOverlayDismissListener<T> : Java.Lang.Object, IDialogInterfaceOnDismissListener where T : IOnScreenOverlay
	{
		private readonly T _onScreenOverlay;

		public OnScreenOverlayDismissListener(T onScreenOverlay) => this._onScreenOverlay = onScreenOverlay;

		public void OnDismiss(IDialogInterface dialog)
		{
			if (this._onScreenOverlay is not { } overlay)
			{
				return;
			}

			overlay.Hide(true);
		}
	}
}
