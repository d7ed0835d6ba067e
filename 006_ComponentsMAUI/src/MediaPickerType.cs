/*
 * Kind of media a picker targets: photo, video or file.
 */
namespace Components.MAUI;

public enum MediaPickerType
{
    Photo,
    Video,
    File,
}
