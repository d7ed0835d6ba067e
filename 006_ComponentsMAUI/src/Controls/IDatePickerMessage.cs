/*
 * Keyed date picker message; the out modifier makes T covariant.
 */
namespace Components.MAUI.Controls;

public interface IDatePickerMessage<out T>
{
    string Key { get; }

    T Message { get; }
}
