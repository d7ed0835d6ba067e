/*
 * Bindable data for one app information entry: an image with its description, a title, a
 * description text and a checked flag. Each setter stores the value and raises PropertyChanged for
 * that property, so bound views refresh.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Model.Common.AppInfo
{
    [ExcludeFromCodeCoverage]
    public class AppInfoItem : BindableObject
    {
        private string _imgSource;
        private string _title;
        private string _description;
        private bool _isChecked;
        private string _imageDescription;

        public string ImgSource
        {
            get => _imgSource;
            // The event fires on every assignment, even when the new value equals the old one; the
            // other setters here behave the same.
            set
            {
                _imgSource = value;
                OnPropertyChanged(nameof(ImgSource));
            }
        }
        public string ImageDescription
        {
            get => _imageDescription;
            set
            {
                _imageDescription = value;
                OnPropertyChanged(nameof(ImageDescription));
            }
        }
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }
    }
}
