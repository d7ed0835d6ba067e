/*
 * Declares saving a named byte array, with optional success and error callbacks, plus a separate
 * parameterless Initialize step.
 */
namespace Components.MAUI.Interfaces;

public interface IAndroidFileAccessService
{
    void Initialize();

    void SaveFile(string fileName, byte[] data, EventHandler? onSuccess = null, EventHandler? onError = null);
}
