/*
 * A content view that lets a page choose photos, videos or files and keep them in a bound
 * MediaFile collection, with bindable properties for the media kind, texts and commands. The
 * constructor sets its own selection and tap commands. Selecting runs SelectMediaAsync, which
 * captures or picks one item according to MediaPickerType, buffers its bytes into an ImageSource
 * and appends a MediaFile that carries the commands. Tapping an item asks for confirmation, from a
 * supplied function or from an alert on the first window's page, and removes the item when the
 * answer is yes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

namespace Components.MAUI;

public partial class MediaPicker : ContentView
{
    /// <summary>
    /// Each BindableProperty below backs a CLR property whose getter and setter go through GetValue
    /// and SetValue, so bindings and styles observe every change.
    /// </summary>
    public static readonly BindableProperty LabelFontFamilyProperty = BindableProperty.Create(
        nameof(LabelFontFamily),
        typeof(string),
        typeof(MediaPicker),
        "MontserratBold",
        BindingMode.OneWay);

    /// <summary>
    /// The default is null, but the constructor assigns a command, so a value set after
    /// construction replaces the built-in selection behavior.
    /// </summary>
    public static readonly BindableProperty SelectMediaCommandProperty = BindableProperty.Create(
        nameof(SelectMediaCommand),
        typeof(ICommand),
        typeof(MediaPicker),
        default(ICommand),
        BindingMode.OneWay);

    public static readonly BindableProperty MediaPickerTypeProperty = BindableProperty.Create(
        nameof(MediaPickerType),
        typeof(MediaPickerType),
        typeof(MediaPicker),
        MediaPickerType.Photo,
        BindingMode.OneWay);

    /// <summary>
    /// The default is null. Adding skips a null collection without notice, while the tap command
    /// removes through it with no null check, so removal needs a bound collection.
    /// </summary>
    public static readonly BindableProperty MediaFilesProperty = BindableProperty.Create(
        nameof(MediaFiles),
        typeof(ObservableCollection<MediaFile>),
        typeof(MediaPicker),
        default(ObservableCollection<MediaFile>),
        BindingMode.TwoWay);

    public static readonly BindableProperty TitleProperty = BindableProperty.Create(
        nameof(Title),
        typeof(string),
        typeof(MediaPicker),
        default(string),
        BindingMode.OneWay);

    public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(
        nameof(ButtonText),
        typeof(string),
        typeof(MediaPicker),
        default(string),
        BindingMode.OneWay);

    /// <summary>
    /// The constructor assigns a command here as well. Each new MediaFile copies the value current
    /// at the moment it is built, so replacing it later leaves items already added unchanged.
    /// </summary>
    public static readonly BindableProperty MediaItemTapCommandProperty = BindableProperty.Create(
        nameof(MediaItemTapCommand),
        typeof(Command<MediaFile>),
        typeof(MediaPicker),
        default(Command<MediaFile>),
        BindingMode.OneWay);

    /// <summary>
    /// The value is only copied onto each new MediaFile; the constructor's tap command gets the
    /// file as its execution argument instead.
    /// </summary>
    public static readonly BindableProperty MediaItemTapCommandParameterProperty = BindableProperty.Create(
        nameof(MediaItemTapCommandParameter),
        typeof(MediaFile),
        typeof(MediaPicker),
        default(MediaFile),
        BindingMode.OneWay);

    /// <summary>
    /// The four confirmation strings are passed to DisplayAlert only when
    /// MediaItemTappedConfirmationFunction is null.
    /// </summary>
    public static readonly BindableProperty DeleteConfirmationTitleProperty = BindableProperty.Create(
        nameof(DeleteConfirmationTitle),
        typeof(string),
        typeof(MediaPicker),
        default(string),
        BindingMode.OneWay);

    public static readonly BindableProperty DeleteConfirmationDescriptionProperty = BindableProperty.Create(
        nameof(DeleteConfirmationDescription),
        typeof(string),
        typeof(MediaPicker),
        default(string),
        BindingMode.OneWay);

    public static readonly BindableProperty DeleteConfirmationAcceptTitleProperty = BindableProperty.Create(
        nameof(DeleteConfirmationAcceptTitle),
        typeof(string),
        typeof(MediaPicker),
        default(string),
        BindingMode.OneWay);

    public static readonly BindableProperty DeleteConfirmationCancelTitleProperty = BindableProperty.Create(
        nameof(DeleteConfirmationCancelTitle),
        typeof(string),
        typeof(MediaPicker),
        default(string),
        BindingMode.OneWay);

    public static readonly BindableProperty MediaItemTappedConfirmationFunctionProperty = BindableProperty.Create(
        nameof(MediaItemTappedConfirmationFunction),
        typeof(Func<Task>),
        typeof(MediaPicker),
        default(Func<Task>),
        BindingMode.OneWay);

    public string LabelFontFamily
    {
        get => (string)GetValue(LabelFontFamilyProperty);
        set => SetValue(LabelFontFamilyProperty, value);
    }

    /// <summary>
    /// Command to execute when the user wants to select media (photo/video/file).
    /// </summary>
    public ICommand SelectMediaCommand
    {
        get => (ICommand)GetValue(SelectMediaCommandProperty);
        set => SetValue(SelectMediaCommandProperty, value);
    }

    /// <summary>
    /// The type of media that the MediaPicker will handle (default is Photo).
    /// </summary>
    public MediaPickerType MediaPickerType
    {
        get => (MediaPickerType)GetValue(MediaPickerTypeProperty);
        set => SetValue(MediaPickerTypeProperty, value);
    }

    /// <summary>
    /// An observable collection containing the selected media files (ImageSource).
    /// </summary>
    public ObservableCollection<MediaFile> MediaFiles
    {
        get => (ObservableCollection<MediaFile>)GetValue(MediaFilesProperty);
        set => SetValue(MediaFilesProperty, value);
    }

    /// <summary>
    /// Gets or sets the title of the MediaPicker.
    /// </summary>
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    /// <summary>
    /// Gets or sets the text for the button in the MediaPicker
    /// </summary>
    public string ButtonText
    {
        get => (string)GetValue(ButtonTextProperty);
        set => SetValue(ButtonTextProperty, value);
    }

    /// <summary>
    /// Command that will be exceuted when the MediaFile with the MediaItemTapCommandParameter is tapped.
    /// </summary>
    public Command<MediaFile> MediaItemTapCommand
    {
        get => (Command<MediaFile>)GetValue(MediaItemTapCommandProperty);
        set => SetValue(MediaItemTapCommandProperty, value);
    }

    /// <summary>
    /// Command parameter to use when the MediaItemTapCommand is executed.
    /// </summary>
    public MediaFile MediaItemTapCommandParameter
    {
        get => (MediaFile)GetValue(MediaItemTapCommandParameterProperty);
        set => SetValue(MediaItemTapCommandParameterProperty, value);
    }

    /// <summary>
    /// Set the Delete/Remove Confirmation Title
    /// </summary>
    public string DeleteConfirmationTitle
    {
        get => (string)GetValue(DeleteConfirmationTitleProperty);
        set => SetValue(DeleteConfirmationTitleProperty, value);
    }

    /// <summary>
    /// Set the Delete/Remove Confirmation Description
    /// </summary>
    public string DeleteConfirmationDescription
    {
        get => (string)GetValue(DeleteConfirmationDescriptionProperty);
        set => SetValue(DeleteConfirmationDescriptionProperty, value);
    }

    /// <summary>
    /// Set the Delete/Remove Confirmation Accept Title
    /// </summary>
    public string DeleteConfirmationAcceptTitle
    {
        get => (string)GetValue(DeleteConfirmationAcceptTitleProperty);
        set => SetValue(DeleteConfirmationAcceptTitleProperty, value);
    }

    /// <summary>
    /// Set the Delete/Remove Confirmation Cancel Title
    /// </summary>
    public string DeleteConfirmationCancelTitle
    {
        get => (string)GetValue(DeleteConfirmationCancelTitleProperty);
        set => SetValue(DeleteConfirmationCancelTitleProperty, value);
    }

    /// <summary>
    /// Sets the function whose result decides whether the tapped media file is removed (optional).
    /// </summary>
    public Func<Task<bool>> MediaItemTappedConfirmationFunction
    {
        get => (Func<Task<bool>>)GetValue(MediaItemTappedConfirmationFunctionProperty);
        set => SetValue(MediaItemTappedConfirmationFunctionProperty, value);
    }

    public MediaPicker()
    {
        InitializeComponent();

        // Only the permission and unsupported-feature exceptions are caught; any other exception,
        // including the ArgumentOutOfRangeException for an unknown MediaPickerType, leaves the
        // lambda.
        SelectMediaCommand = new Command(async () =>
        {
            // A denied permission or a missing camera ends the selection without an item.
            try
            {
                await SelectMediaAsync();
            }
            catch (Exception ex) when (ex is PermissionException or FeatureNotSupportedException)
            {
            }
        });

        MediaItemTapCommand = new Command<MediaFile>(async (mediaFile) =>
        {
            // A supplied confirmation function takes precedence over the alert. The alert needs an
            // application with at least one window whose Page is set, and returns true only when
            // the accept button is chosen.
            var answer = MediaItemTappedConfirmationFunction is not null
                ? await MediaItemTappedConfirmationFunction!.Invoke()
                : await Application.Current!.Windows[0].Page!.DisplayAlert(
                DeleteConfirmationTitle,
                DeleteConfirmationDescription,
                DeleteConfirmationAcceptTitle,
                DeleteConfirmationCancelTitle);

            // Remove finds the item by the collection's equality check; if the tapped file is no
            // longer in the collection, nothing changes.
            if (answer)
                MediaFiles!.Remove(mediaFile);
        });
    }

    /// <summary>
    /// Captures a photo or video, or picks a file, according to MediaPickerType, and then appends
    /// one MediaFile to MediaFiles unless the user cancelled.
    /// </summary>
    private async Task SelectMediaAsync()
    {
        // Only one of the three results is assigned per call; keeping them apart lets the final
        // check see whether any source returned a file.
        FileResult? photo = null;
        FileResult? video = null;
        FileResult? file = null;

        // The item is built before the capture so it holds the commands current at that moment; it
        // is discarded if the user cancels.
        var mediaFile = new MediaFile
        {
            SelectMediaCommand = SelectMediaCommand,
            MediaItemTapCommand = MediaItemTapCommand,
            MediaItemTapCommandParameter = MediaItemTapCommandParameter,
        };
        switch (MediaPickerType)
        {
            case MediaPickerType.Photo:

                // A null result is treated as a cancelled capture and leaves the item without an
                // image.
                photo = await Microsoft.Maui.Media.MediaPicker.CapturePhotoAsync();
                if (photo is not null)
                {
                    // The file stream and the buffer are disposed when this block ends, so the
                    // bytes are copied into an array first.
                    using var stream = await photo.OpenReadAsync();
                    using var memoryStream = new MemoryStream();
                    await stream.CopyToAsync(memoryStream);
                    var data = memoryStream.ToArray();
                    // The factory wraps the same array in a new MemoryStream on each call, so the
                    // image can be loaded more than once after the original stream has closed. For
                    // example, a 3 MB photo is held once as an array and each load reads a fresh
                    // stream over it.
                    mediaFile.Image = ImageSource.FromStream(() => new MemoryStream(data));
                }
                break;

            case MediaPickerType.Video:

                video = await Microsoft.Maui.Media.MediaPicker.CaptureVideoAsync();
                if (video is not null)
                {
                    using var stream = await video.OpenReadAsync();
                    using var memoryStream = new MemoryStream();
                    await stream.CopyToAsync(memoryStream);
                    var data = memoryStream.ToArray();
                    // The image source here is built from the video's own bytes, not from a
                    // separate thumbnail.
                    mediaFile.Image = ImageSource.FromStream(() => new MemoryStream(data));
                    // Only the video branch sets IsVideo and FullPath; photo and file items keep
                    // their default values for both.
                    mediaFile.IsVideo = true;
                    mediaFile.FullPath = video.FullPath;
                }
                break;

            case MediaPickerType.File:

                // As with the captures, a null result counts as a cancelled pick.
                file = await FileHelper.SelectFileAsync();
                if (file is not null)
                {
                    using var stream = await file.OpenReadAsync();
                    using var memoryStream = new MemoryStream();
                    await stream.CopyToAsync(memoryStream);
                    var data = memoryStream.ToArray();
                    mediaFile.Image = ImageSource.FromStream(() => new MemoryStream(data));
                }
                break;

            default:
                // This is reached only for a value outside the three handled cases, such as an
                // integer cast to MediaPickerType.
                throw new ArgumentOutOfRangeException(nameof(MediaPickerType));
        }

        // A cancelled capture or pick adds nothing. If no collection is bound, the new item is
        // dropped without notice.
        if ((photo ?? video ?? file) is not null)
            MediaFiles?.Add(mediaFile);
    }
}
