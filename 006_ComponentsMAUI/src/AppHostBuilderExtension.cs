using System.Diagnostics.CodeAnalysis;
using Android.Text;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Components.MAUI.Controls;
using Components.MAUI.Controls.Containers;
using Components.MAUI.Controls.Entries;
using Components.MAUI.Effects;
using Components.MAUI.Handlers;
using Components.MAUI.Interfaces;
using Components.MAUI.Localization;
using Components.MAUI.Logging;
using Components.MAUI.Platforms.Android.Services;
using Components.MAUI.Services;
using Components.MAUI.Services.Interfaces;
using Components.MAUI.Settings;
using IeuanWalker.Maui.Switch;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Handlers;

namespace Components.MAUI;

public static class AppHostBuilderExtension
{
    public static MauiAppBuilder UseComponentsMaui([NotNull] this MauiAppBuilder builder,
        bool darkModeEnabled = false,
        bool useNativeLifecycleEvents = false,
        System.Resources.ResourceManager clientAppLocalizationResourceManager = null,
        bool useCollectionViewHandler = false,
        bool useShadowInShadowFrame = true,
        int defaultBorderRadius = 4,
        bool useKeyboardAccessibilitySupportControls = false)
    {
        // Only ever switches dark mode on; passing false leaves whatever value the setting already
        // holds.
        if (darkModeEnabled)
            Settings.Settings.DarkModeEnabled = true;

        // Both values are stored in static settings on every call, so a later call overwrites an
        // earlier one.
        Settings.Settings.UseShadowInShadowFrame = useShadowInShadowFrame;
        Settings.Settings.DefaultBorderRadius = defaultBorderRadius;

        if (clientAppLocalizationResourceManager != null)
            LocalizationResourceManager.AddClientAppDictionary(clientAppLocalizationResourceManager);

        builder.Services.AddTransient<ISnackbarBuilderService, SnackbarBuilderService>();
        builder.Services.AddTransient<ISnackbarService, SnackbarService>();
        // Singleton so every consumer shares one current-action state, unlike the transient
        // snackbar services above.
        builder.Services.AddSingleton<ICurrentActionService, CurrentActionService>();

        // Changes the static LabelHandler mapper, so it affects every Label in the app, not only
        // this library's controls.
        AllowMultiLineTruncation();

        builder.Services.AddTransient<IAccessibilityService, AccessibilityService>();

        builder.Services.AddSingleton<IStoreReviewService, StoreReviewService>();

        // TryAdd keeps any ILoggerFactoryProvider the app registered before this call; one
        // registered afterwards is added alongside this default.
        builder.Services.TryAddSingleton<ILoggerFactoryProvider, DefaultLoggerFactoryProvider>();

        // Lines under __ANDROID__ register handlers/effects that exist only in an Android build of MAUI (their
        // files stay out of this build: see the project file); elsewhere MAUI's own handlers serve these controls.
        builder.ConfigureMauiHandlers(handlers =>
            {
                // Controls
#if __ANDROID__
                handlers.AddHandler(typeof(NoUnderlineDatePicker), typeof(NoUnderlineDatePickerHandler));
                handlers.AddHandler(typeof(PrimaryButton), typeof(PrimaryButtonHandler));
#endif
                handlers.AddHandler(typeof(SecondaryButton), typeof(SecondaryButtonHandler));
#if __ANDROID__
                handlers.AddHandler(typeof(NoUnderlineEntryNumeric), typeof(NoUnderlineEntryNumericHandler));
                handlers.AddHandler(typeof(NoUnderlinePicker), typeof(NoUnderlinePickerHandler));
                handlers.AddHandler(typeof(FixedSwipeView), typeof(FixedSwipeViewHandler));

                handlers.AddHandler<AutoCompleteView, AutoCompleteViewHandler>();
                handlers.AddHandler(typeof(NoUnderlineActionSheetPicker), typeof(NoUnderlineActionSheetPickerHandler));
                handlers.AddHandler(typeof(SideContextMenu.BaseContextMenuView), typeof(ContextMenuViewHandler));
                handlers.AddHandler(typeof(AutoSizeLabel), typeof(AutoSizeLabelHandler));
                handlers.AddHandler(typeof(ExtendedPopup), typeof(ExtendedPopupHandler));
#endif
                handlers.AddHandler(typeof(TextFittingLabel), typeof(TextFittingLabelHandler));

                // These handlers are registered only when the app opts in to keyboard
                // accessibility support.
                if (useKeyboardAccessibilitySupportControls)
                {
#if __ANDROID__
                    handlers.AddHandler(typeof(AccessibilityButton), typeof(AccessibilityButtonHandler));
                    handlers.AddHandler(typeof(AccessibilityImageButton), typeof(AccessibilityImageButtonHandler));
                    handlers.AddHandler(typeof(AccessibleContentView), typeof(AccessibilityContentViewHandler));
#endif
                }

                if (useCollectionViewHandler)
                {
                    // Only when requested, because this replaces the handler for every
                    // CollectionView in the app.
#if __ANDROID__
                    handlers.AddHandler(typeof(CollectionView), typeof(ComponentsCollectionViewHandler));
#endif
                }

                if (useNativeLifecycleEvents)
                {
                    // Replaces the handler for every ContentPage, so it is opt-in like the
                    // collection view handler.
#if __ANDROID__
                    handlers.AddHandler(typeof(ContentPage), typeof(CustomContentPageHandler));
#endif
                }

#if __ANDROID__
                handlers.AddHandler(typeof(Controls.FixedEditor), typeof(FixedEditorHandler));
#endif
            })
            .UseSwitch()
            .ConfigureFonts(fonts =>
            {
                // Each file is registered under the alias after it, and that alias is the name to
                // use as FontFamily.
                fonts.AddFont("Montserrat-Bold.ttf", "MontserratBold");
                fonts.AddFont("Montserrat-Regular.ttf", "MontserratRegular");
                fonts.AddFont("Montserrat-Medium.ttf", "MontserratMedium");
            })
            .ConfigureEffects(effects =>
            {
#if __ANDROID__
                effects.Add<ControlTouchEffect, TouchPlatformEffect>();
#endif
            });


        return builder;
    }

    private static void AllowMultiLineTruncation()
    {
        // Appended rather than replacing the mapping, so MAUI's own LineBreakMode mapping runs
        // first and has already set Ellipsize by the time this delegate checks it.
        LabelHandler.Mapper.AppendToMapping("LineBreakMode",
            (handler, view) =>
            {
                AppCompatTextView platformView = (AppCompatTextView)handler.PlatformView;

                // Only Microsoft.Maui.Controls.Label carries MaxLines; other views using
                // LabelHandler are left as MAUI set them.
                if (view is Microsoft.Maui.Controls.Label label && label.MaxLines > 0 &&
                    platformView.Ellipsize == TextUtils.TruncateAt.End)
                {
                    // Restores the label's MaxLines when truncation is at the end, so a
                    // tail-truncated label can wrap over several lines before the ellipsis instead
                    // of staying on one.
                    platformView.SetMaxLines(label.MaxLines);
                }
            });
    }
}
