/*
 * Android input filter that strips leading whitespace from text inserted at the very start of the
 * field.
 */
using System;
using Android.Text;
using Java.Lang;
using String = Java.Lang.String;

namespace Components.MAUI.Behaviors
{
    public class NoLeadingSpaceInputFilter : Java.Lang.Object, IInputFilter
    {
        public ICharSequence? FilterFormatted(
            ICharSequence? source,
            int start,
            int end,
            ISpanned? dest,
            int dstart,
            int dend)
        {
            if (dstart == 0 && source != null && source.Length() > 0)
            {
                var inputText = source.SubSequenceFormatted(start, end).ToString();

                var trimmed = inputText.TrimStart();
                
                if (trimmed.Length == 0)
                {
                    // Whitespace-only input at the start is dropped entirely.
                    return new String(string.Empty);
                }

                return new String(trimmed);
            }

            // Null tells Android to accept the input unchanged, so spaces typed after the start
            // are kept.
            return null;
        }
    }
}
