/*
 * Shared strings: a toolbar name, the allowed keyboard character sets and the SkipOnDestroy key.
 */
using Android.Text.Style;
using Android.Util;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace Components.MAUI.Constants
{
    public static class CommonConstants
    {
        public const string IOsToolbarName = "Pasek narzędzi";
        
        /// <summary>
        /// Includes both ',' and '.' as decimal separators.
        /// </summary>
        public const string KeyboardCharactersDigitsWithSeparator = "0123456789,.";
        public const string KeyboardCharactersDigitsOnly = "0123456789";

        public const string SkipOnDestroy = "SkipOnDestroy";
    }
}
