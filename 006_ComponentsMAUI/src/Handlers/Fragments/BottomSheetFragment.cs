/*
 * Shows an Android bottom sheet dialog with a title, a description and a close button. OnCreate
 * applies the dialog theme, and OnCreateView inflates the layout, sets fonts, text, colours and
 * the close icon, and wires the button to OnCloseRequested. A listener set through
 * SetOnDismissListener is told when the sheet is cancelled.
 */
using System.Diagnostics.CodeAnalysis;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Components.MAUI.Constants;
using Components.MAUI.Localization;
using Components.MAUI.Providers;
using Google.Android.Material.BottomSheet;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Platform;
using Android.Views.Animations;
using Android.Content.Res;
using Microsoft.Maui.Controls.Shapes;

using View = Android.Views.View;

using Application = Android.App.Application;
using ImageButton = Android.Widget.ImageButton;

namespace Components.MAUI.Handlers.Fragments;

/// <inheritdoc />
/// <summary>
///     Fragment used to display a bottom sheet with a title and a description.
/// </summary>
public class BottomSheetFragment : BottomSheetDialogFragment
{
    /// <summary>
    /// Title and description are kept from construction and applied only when the view is created.
    /// </summary>
    private readonly string _title;
    private readonly string _description;
    /// <summary>
    /// Null until SetOnDismissListener is called; OnCancel is the only place it is used.
    /// </summary>
    private IDialogInterfaceOnDismissListener? _listener;

    /// <inheritdoc />
    /// <summary>
    ///     Constructor.
    /// </summary>
    /// <param name="title">Title of the bottom sheet.</param>
    /// <param name="description">Description of the bottom sheet.</param>
    /// <param name="withCloseButton">Should display a close button.</param>
    public BottomSheetFragment(string title, string description, bool withCloseButton)
    {
        _title = title;
        _description = description;
    }
    
    /// <summary>
    /// Raised when close button is pressed.
    /// </summary>
    public Action? OnCloseRequested { get; set; }

    /// <inheritdoc />
    public override View OnCreateView([NotNull] LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        base.OnCreateView(inflater, container, savedInstanceState);

        // attachToRoot is false so the fragment manager, not the inflater, attaches the view.
        View? view = inflater.Inflate(Resource.Layout.layout_bottom_sheet, container, false);
        TextView? bottomSheetTextView = view?.FindViewById<TextView>(Resource.Id.bottom_sheet_text_view);
        TextView? bottomSheetDescriptionView = view?.FindViewById<TextView>(Resource.Id.bottom_sheet_description);

        // If the layout lacks either text view, null is returned and the sheet gets no content.
        if (bottomSheetTextView is null)
        {
            return null;
        }

        if (bottomSheetDescriptionView is null)
        {
            return null;
        }

        // Typefaces are loaded from the app's assets on every view creation.
        bottomSheetTextView.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "Montserrat-Bold.ttf");
        bottomSheetTextView.Text = _title;
        bottomSheetTextView.SetTextColor(ColorsConstants.PrimaryTextColor.ToPlatform());

        bottomSheetDescriptionView.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "Montserrat-Regular.ttf");
        bottomSheetDescriptionView.Text = _description;
        bottomSheetDescriptionView.SetTextColor(ColorsConstants.PrimaryTextColor.ToPlatform());

        // A missing close button also ends with null, after the text views have already been
        // filled.
        ImageButton? bottomSheetCloseButton = view?.FindViewById<ImageButton>(Resource.Id.bottom_sheet_close_button);
        if (bottomSheetCloseButton is null) return null;
        
        bottomSheetCloseButton.Visibility = ViewStates.Visible;
        // The click only raises OnCloseRequested; closing the sheet is left to whoever handles
        // that callback.
        bottomSheetCloseButton.Click += (s, e) => OnCloseRequested?.Invoke();
        bottomSheetCloseButton.SetColorFilter(ColorsConstants.PrimaryTextColor.ToPlatform());
        // The accessibility text comes from a localized resource key.
        bottomSheetCloseButton.ContentDescription = LocalizationResourceManager
            .Instance["Accessiblity_Snackbar_Description"].ToString();

        // The close icon drawable is looked up by name at runtime, choosing the dark variant when
        // DarkThemeProvider reports dark mode. The result is null only when there is no current
        // activity or it has no resources.
        int? iconResId =
            Platform
                .CurrentActivity
                ?.Resources
                ?.GetIdentifier(
                    DarkThemeProvider.IsDarkModeEnabled ? "close_icon_dark": "close_icon",
                    "drawable",
                    Platform.CurrentActivity!.PackageName);
               
        if(iconResId != null)
            bottomSheetCloseButton.SetImageResource(iconResId.Value);
        
        return view;
    }

    /// <inheritdoc />
    public override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // The theme is set here, before the dialog is built, so that it applies to the dialog.
        SetStyle(StyleNormal, Resource.Style.AppBottomSheetDialog);
    }

    /// <inheritdoc />
    public override void OnCancel(IDialogInterface dialog)
    {
        // Cancelling, for example by back press or tapping outside, notifies the stored listener
        // with this fragment's dialog before the base handling runs.
        _listener?.OnDismiss(Dialog!);
        base.OnCancel(dialog);
    }

    /// <summary>
    ///     Sets a new listener for the dismissal of the fragment.
    /// </summary>
    /// <param name="listener">Listener to the dismissal of the fragment</param>
    public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener)
    {
        // Only one listener is held; a later call replaces the earlier one.
        _listener = listener;
    }
}
