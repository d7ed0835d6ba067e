/*
 * Describes a snackbar as an interface whose default members keep its settings in properties that
 * each implementer must back. The Add methods record optional parts, Show records the required
 * ones, and Clean clears the content between uses. None of these draws anything. Icon names and
 * colours are picked per type, using a dark variant when the theme provider reports dark mode.
 * Closing and the detach event are left to the implementing class.
 */
using System;
using Microsoft.Maui.Controls;
using Components.MAUI.Constants;
using Microsoft.Maui.Graphics;
using Components.MAUI.Providers;
using Microsoft.Maui;

namespace Components.MAUI.Interfaces
{
    public interface ISnackbar
    {
        #region Set-up

        /// <summary>
        /// A button counts as present only when its title has visible text, so a handler stored
        /// with a blank title is not reported.
        /// </summary>
        public bool HasActionButton => !string.IsNullOrWhiteSpace(ActionButtonTitle);
        public bool HasDescription => !string.IsNullOrWhiteSpace(Description);
        public bool HasFooter => !string.IsNullOrWhiteSpace(Footer);
        public void AddDescription(string description) => Description = description;
        public void AddFooter(string footer) => Footer = footer;

        public void AddCloseButton() => HasCloseButton = true;
        /// <summary>
        /// Passing null empties ReadingDelay, which turns UsePlatformAccessibility off; calling
        /// with no argument stores 200.
        /// </summary>
        public void AddPlatformAccessibility(long? readingDelay = 200) => ReadingDelay = readingDelay;
        /// <summary>
        /// A null resource name still sets HasIcon, so the icon is flagged without naming an image.
        /// </summary>
        public void AddIcon(string resourceName = null)
        {
            HasIcon = true;
            IconResourceName = resourceName;
        }

        public void AddActionButton(string buttonTitle, EventHandler action)
        {
            ActionButtonTitle = buttonTitle;
            ActionButtonAction = action;
        }

        /// <summary>
        /// anchor is not stored by this default body. A null duration becomes three seconds, while
        /// an explicit TimeSpan.Zero stays zero. hasCloseButton overwrites the flag, so an earlier
        /// AddCloseButton is undone unless true is passed.
        /// </summary>
        public void Show(IView anchor, SnackbarType type, string title, TimeSpan? duration = null, SnackbarPositioning positioning = SnackbarPositioning.Top, bool isAutoDismissible = true, bool hasCloseButton = false)
        {
            Type = type;
            Title = title;
            Duration = duration ?? TimeSpan.FromSeconds(3);
            Positioning = positioning;
            IsAutoDismissible = isAutoDismissible;
            HasCloseButton = hasCloseButton;
        }

        /// <summary>
        /// ReadingDelay and IconResourceName survive this reset. Type, Duration, Positioning and
        /// IsAutoDismissible are not cleared here, but the next Show sets them again.
        /// </summary>
        public void Clean()
        {
            Description = null;
            Footer = null;
            Title = null;
            HasIcon = false;
            HasCloseButton = false;

            ActionButtonTitle = null;
            ActionButtonAction = null;
        }

        #endregion

        #region Constants

        public const int HorizontalMargin = 16;
        public const int TopMargin = 4;
        public const int BottomMargin = 20;
        public const int HorizontalPadding = 12;
        public const int TopPadding = 14;
        public const int BottomPadding = 12;
        #endregion

        #region Properties

        protected SnackbarType Type { get; set; }
        protected string Title { get; set; }
        protected string Description { get; set; }
        protected string Footer { get; set; }
        protected TimeSpan Duration { get; set; }
        protected SnackbarPositioning Positioning { get; set; }
        protected bool HasIcon { get; set; }
        protected bool HasCloseButton { get; set; }
        protected long? ReadingDelay { get; set; }
        public bool UsePlatformAccessibility => ReadingDelay.HasValue;
        protected string IconResourceName { get; set; }
        protected string ActionButtonTitle { get; set; }
        protected EventHandler ActionButtonAction { get; set; }
        /// <summary>
        /// Without a modifier these two are public interface members; the default members here
        /// never touch HasWrappedText.
        /// </summary>
        bool IsAutoDismissible { get; set; }
        bool HasWrappedText { get; set; }
        #endregion

        #region Public Events

        event EventHandler OnDetachedFromParent;
        
        #endregion
        
        #region Public Methods
        
        void CloseSnackbar();
        
        /// <summary>
        /// Default interface members can be called only through an ISnackbar reference. For
        /// example, SnackbarType.Info in dark mode yields "info_dark", and any unlisted value
        /// yields null.
        /// </summary>
        public string TypeToIconName(SnackbarType type)
        {
            return type switch
            {
                SnackbarType.Positive => DarkThemeProvider.IsDarkModeEnabled ? "positive_dark" : "positive",
                SnackbarType.Warning => DarkThemeProvider.IsDarkModeEnabled ? "warning_dark" : "warning",
                SnackbarType.Info => DarkThemeProvider.IsDarkModeEnabled ? "info_dark" : "info",
                SnackbarType.Error => DarkThemeProvider.IsDarkModeEnabled ? "error_dark" : "error",
                _ => null
            };
        }

        /// <summary>
        /// Follows the same dark-mode choice as TypeToIconName but returns colour constants, and
        /// gives null for unlisted types.
        /// </summary>
        public Color TypeToUIColor(SnackbarType type)
        {
            return type switch
            {
                SnackbarType.Positive => DarkThemeProvider.IsDarkModeEnabled ? ColorsConstants.DarkThemeSnackbarPositiveColor : ColorsConstants.SnackbarPositiveColor,
                SnackbarType.Warning => DarkThemeProvider.IsDarkModeEnabled ? ColorsConstants.DarkThemeSnackbarWarningColor : ColorsConstants.SnackbarWarningColor,
                SnackbarType.Info =>  DarkThemeProvider.IsDarkModeEnabled ? ColorsConstants.DarkThemeSnackbarInfoColor : ColorsConstants.SnackbarInfoColor,
                SnackbarType.Error => DarkThemeProvider.IsDarkModeEnabled ? ColorsConstants.DarkThemeSnackbarErrorColor :ColorsConstants.SnackbarErrorColor,
                _ => null
            };
        }
        #endregion
    }
}
