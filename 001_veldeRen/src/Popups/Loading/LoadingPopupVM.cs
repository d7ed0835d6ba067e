/*
 * Holds the text and image that a loading popup displays. Both are set once in the constructor
 * from the creator's arguments and can be replaced later through their setters.
 */
using veldeRen.Navigation.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Popups.Loading
{
    [ExcludeFromCodeCoverage]
    public class LoadingPopupVM : PopupBaseVM
    {
        private string _loadingText;
        public string LoadingText
        {
            get { return _loadingText; }
            set
            {
                SetProperty(ref _loadingText, value);
            }
        }

        private string _loadingImage;
        public string LoadingImage
        {
            get { return _loadingImage; }
            set
            {
                SetProperty(ref _loadingImage, value);
            }
        }

        /// <summary>
        /// The values go through the property setters rather than the fields, so the base class's
        /// SetProperty handles them.
        /// </summary>
        public LoadingPopupVM(IETollPopupNavigationService popupNavigation, string loadingText, string loadingImage) : base(popupNavigation)
        {
            LoadingText = loadingText;
            LoadingImage = loadingImage;
        }
    }
}
