/*
 * Saves a byte array as a PDF into a user-chosen folder through Android's Storage Access
 * Framework. SaveFile first tries the app's first persisted folder permission; if there is none or
 * the folder is gone, it stores the name, data and callbacks and opens the system folder picker
 * through the launcher that Initialize registered. The picker result comes back through
 * ActivityResultCallback into OnActivityResult, which persists read/write access to the chosen
 * folder and then writes the file. Because a single shared instance holds the pending request, a
 * second SaveFile before the picker returns replaces the first. Clean resets that state after each
 * write attempt.
 */
using Android.Content;
using Android.Net;
using Android.OS;
using AndroidX.Activity;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.DocumentFile.Provider;
using AndroidX.Fragment.App;
using Components.MAUI.Exceptions;
using Components.MAUI.Interfaces;
using Java.IO;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Linq;

namespace Components.MAUI
{
    public class AndroidFileAccessService : IAndroidFileAccessService, IDisposable
    {
        private ActivityResultCallback _activityResultCallback;
        private ActivityResultLauncher _activityResultLauncher;
        private string _fileName;
        private byte[] _data;
        private EventHandler _onSuccess;
        private EventHandler _onError;
        private static AndroidFileAccessService _instance;
        private bool _disposed;

        /// <summary>
        /// Created on first access, so every caller shares the pending-request fields below.
        /// </summary>
        public static AndroidFileAccessService Instance => _instance ??= new AndroidFileAccessService();

        private AndroidFileAccessService()
        {
        }

        public void Initialize()
        {
            _activityResultCallback = new ActivityResultCallback { OnActivityResultCalled = OnActivityResult };

            try
            {
                using var activityResultContract = new ActivityResultContracts.StartActivityForResult();
                // If the current activity is not an IActivityResultCaller, or registration throws,
                // the launcher stays null and SaveFile later reports through onError.
                _activityResultLauncher = (Platform.CurrentActivity as IActivityResultCaller)
                    ?.RegisterForActivityResult(activityResultContract, _activityResultCallback);
            }
            catch (Exception)
            {
            }
        }

        public void SaveFile(string fileName, byte[] data, EventHandler onSuccess = null, EventHandler onError = null)
        {
            // Callbacks are stored first so that errors raised while checking the folder already
            // reach them.
            _onSuccess = onSuccess;
            _onError = onError;

            var path = GetPersistedUri();
            // `is false` matches only false; a null result, from FromTreeUri returning null, takes
            // the else branch, where WriteFile then reports "File was not written".
            if (path == null || CheckIfDirectoryExist(path) is false)
            {
                // Kept only for the picker path, because the direct path passes them straight to
                // WriteFile.
                _fileName = fileName;
                _data = data;

                LaunchDirectoryPicker();
            }
            else
            {
                WriteFile(fileName, path, data);
            }
        }

        private Android.Net.Uri GetPersistedUri()
        {
            // Uses whichever persisted permission comes first, so with several granted folders the
            // list order decides the target.
            return Platform.CurrentActivity?
                .ContentResolver?.PersistedUriPermissions
                .FirstOrDefault()?.Uri;
        }

        private bool? CheckIfDirectoryExist(Android.Net.Uri uri)
        {
            try
            {
                if (Platform.CurrentActivity != null)
                {
                    return DocumentFile.FromTreeUri(Platform.CurrentActivity, uri)?.Exists();
                }
            }
            catch (System.Exception ex)
            {
                // After onError fires here, false is returned, so SaveFile still opens the picker.
                HandleError(ex);
            }

            return false;
        }

        private void LaunchDirectoryPicker()
        {
            using var directoryPickerIntent = new Intent(Intent.ActionOpenDocumentTree);
            if(_activityResultLauncher == null)
            {
                HandleError(new AndroidFileAccessServiceException("Service is not initialized, run Initialized method in MainActivity in OnCreate method"));
                return;
            }
            
            _activityResultLauncher.Launch(directoryPickerIntent);
        }

        private void OnActivityResult(object sender, ActivityResult result)
        {
            // A cancelled picker returns here: neither callback fires and the pending fields stay
            // set until the next SaveFile.
            if (result.ResultCode != -1) // -1 equals to Activity.RESULT_OK
            {
                return;
            }

            var uri = result.Data?.Data;

            if (uri != null)
            {
                // Persisting the grant lets GetPersistedUri find this folder on later saves, so
                // the picker is skipped.
                Platform.CurrentActivity?.ContentResolver?.TakePersistableUriPermission(
                    uri,
                    ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission
                    );
                WriteFile(_fileName, uri, _data);
            }
            else
            {
                HandleError(new AndroidFileAccessServiceException("Uri is null"));
                Clean();
            }
        }

        private void WriteFile(string fileName, Android.Net.Uri uri, byte[] content)
        {
            try
            {
                if (Platform.CurrentActivity != null)
                {
                    var documentFile = DocumentFile.FromTreeUri(Platform.CurrentActivity, uri);
                    if (documentFile != null)
                    {
                        // The MIME type is fixed to PDF whatever the data is.
                        var newFile = documentFile.CreateFile("application/pdf", fileName);
                        if (Platform.CurrentActivity.ContentResolver != null)
                        {
                            if (newFile != null)
                            {
                                var parcelFileDescriptor = Platform.CurrentActivity.ContentResolver.OpenFileDescriptor(newFile.Uri, "w");
                                if (parcelFileDescriptor != null)
                                {
                                    var outputStream = new FileOutputStream(parcelFileDescriptor.FileDescriptor);

                                    outputStream.Write(content);
                                    outputStream.Close();
                                    // Success fires before the finally block runs Clean, while the
                                    // callback is still set.
                                    _onSuccess?.Invoke(this, EventArgs.Empty);
                                    return;
                                }
                            }
                        }
                    }
                }

                // Reached when any of the null checks above fails.
                HandleError(new AndroidFileAccessServiceException("File was not written"));
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
            finally
            {
                // Runs after the success return too, so every write attempt clears the request.
                Clean();
            }
        }

        private void Clean()
        {
            _fileName = null;
            _data = null;
            _onSuccess = null;
            _onError = null;
        }

        /// <summary>
        /// Callers get only EventArgs.Empty; the exception itself goes only to the console.
        /// </summary>
        private void HandleError(System.Exception ex)
        {
            _onError?.Invoke(this, EventArgs.Empty);
            System.Console.WriteLine(ex);
        }


        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes only the callback wrapper; the _disposed flag makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return; 
            }

            if (disposing)
            {
                _activityResultCallback?.Dispose();
            }

            _disposed = true;
        }

        /// <summary>
        /// Bridges the Java callback to a .NET event; a result that is not an ActivityResult
        /// arrives as null.
        /// </summary>
        private sealed class ActivityResultCallback : Java.Lang.Object, IActivityResultCallback
        {
            public EventHandler<ActivityResult> OnActivityResultCalled { get; set; }

            public void OnActivityResult(Java.Lang.Object result)
            {
                OnActivityResultCalled?.Invoke(this, result as ActivityResult);
            }
        }
    }
}
