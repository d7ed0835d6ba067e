using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;
using Components.MAUI.Settings;
using Components.MAUI.Accessibility;
using Components.MAUI.Helpers;
using Components.MAUI.Constants;
using Components.MAUI.Localization;

namespace Components.MAUI
{
    /// <summary>
    /// A class that represents a radio button control.
    /// </summary>
    public partial class RadioButton
    {
        #region Properties

        /// <summary>
        /// Specifies the color of the checkmark used.
        /// </summary>
        public static readonly BindableProperty CheckmarkColorProperty =
                    BindableProperty.Create(nameof(CheckmarkColor), typeof(Color), typeof(RadioButton), ColorsConstants.FocusColor);

        /// <summary>
        /// Specifies the color of the checkmark used.
        /// </summary>
        public Color CheckmarkColor
        {
            get => (Color)GetValue(CheckmarkColorProperty);
            set => SetValue(CheckmarkColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the text style.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
           BindableProperty.Create(nameof(TextStyle), typeof(Microsoft.Maui.Controls.Style), typeof(RadioButton));

        /// <summary>
        /// Gets or sets the text style.
        /// </summary>
        public Microsoft.Maui.Controls.Style TextStyle
        {
            get => (Microsoft.Maui.Controls.Style)GetValue(TextStyleProperty);
            set => SetValue(TextStyleProperty, value);
        }

        /// <summary>
        /// Specifies if the screen reader should read semantic information for this element.
        /// </summary>
        public static readonly BindableProperty ReadSemanticAnnouncementProperty =
           BindableProperty.Create(nameof(ReadSemanticAnnouncement), typeof(bool), typeof(RadioButton));

        /// <summary>
        /// Specifies if the screen reader should read semantic information for this element.
        /// </summary>
        public bool ReadSemanticAnnouncement
        {
            get => (bool)GetValue(ReadSemanticAnnouncementProperty);
            set => SetValue(ReadSemanticAnnouncementProperty, value);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new <see cref="RadioButton"/> class.
        /// </summary>
        public RadioButton()
        {
            InitializeComponent();
            // This builds the description now, so screen readers get a state before the first
            // change.
            SetSemanticDescription();
            CheckedChanged += (_, _) =>
            {
                // The description embeds the checked state, so it must be rebuilt before Announce
                // reads it back.
                SetSemanticDescription();

                // Only the button being switched on announces. When a grouped radio button is
                // selected, the one it replaces fires CheckedChanged too, and this check keeps
                // that one silent.
                if (ReadSemanticAnnouncement && IsChecked)
                {
                    Announce();
                }
            };
        }

        /// <summary>
        /// Announce the semantic description of the element.
        /// </summary>
        private void Announce()
        {
            // This reads the description that SetSemanticDescription stored, so it must run after
            // that call.
            SemanticHelper.Announce(SemanticProperties.GetDescription(this));
        }

        /// <summary>
        /// Set the semantic description of this element.
        /// </summary>
        private void SetSemanticDescription()
        {
            string isCheckedDescription = LocalizationResourceManager.Instance["Accessibility_RadioButton_IsCheckedDescription"].ToString() ?? string.Empty;
            string isNotCheckedDescription = LocalizationResourceManager.Instance["Accessibility_RadioButton_IsUnCheckedDescription"].ToString() ?? string.Empty;
            string currentState = LocalizationResourceManager.Instance[IsChecked ? "Accessibility_RadioButton_Checked" : "Accessibility_RadioButton_UnChecked"].ToString();
            string hint = LocalizationResourceManager.Instance[IsChecked ? "Accessibility_RadioButton_UnCheck" : "Accessibility_RadioButton_Check"].ToString();
            // The checked template receives {0} content and {1} state. The unchecked template also
            // receives {2} hint. string.Format throws if the checked template uses {2}.
            SemanticHelper.SetDescription(this, IsChecked ? string.Format(Settings.Settings.Culture, isCheckedDescription, Content, currentState) : string.Format(Settings.Settings.Culture, isNotCheckedDescription, Content, currentState, hint), Role.Default);
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The description includes Content, so changing the label text must refresh it.
            if (propertyName == nameof(Content))
            {
                SetSemanticDescription();
            }
        }
        #endregion
    }
}
