/*
 * Android input filter that keeps an edit text's content a decimal number within a length limit.
 * It rejects an insertion by returning an empty string and accepts one by returning the source
 * unchanged.
 */
using System.Globalization;
using Android.Text;
using Android.Widget;
using Components.MAUI.Extensions;
using Java.Lang;
using String = Java.Lang.String;
using Exception = System.Exception;

namespace Components.MAUI.Behaviors;

internal sealed class DecimalInputFilter : Java.Lang.Object, IInputFilter
{
    private readonly TextView _editText;
    private readonly int _entryMaxLength;

    public DecimalInputFilter(TextView editText, int entryMaxLength)
    {
        _editText = editText;
        _entryMaxLength = entryMaxLength;
    }

    public ICharSequence? FilterFormatted(ICharSequence? source, int start, int end, ISpanned? dest, int dstart, int dend)
    {
        // Once the text reaches the limit, any further insertion is refused. For example, with a
        // limit of 5 and five characters shown, nothing more can be typed.
        if (_editText?.Text?.Length == _entryMaxLength)
            return new String();

        string? sourceString = source?.ToString();

        if (sourceString.IsSeparator())
        {
            if (_editText?.Text?.HasSeparator() == true)
                return new String();

            // A typed separator becomes the culture's decimal separator, so '.' turns into ','
            // under a culture that uses commas.
            return new String(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        }
        
        if (!sourceString.IsProperNumber())
        {
            return new String();
        }
        
        if (sourceString is null)
            return source;

        string? destString = dest?.ToString();
        destString ??= "";

        // Builds prospective String content
        using var prospective = new StringBuilder(destString);
        // Splices the input into the current text at dstart..dend, so the resulting text can be
        // checked before Android applies it.
        prospective.Replace(dstart, dend, sourceString);
        
        var result = prospective.ToString();

        if (!result.IsProperNumber())
        {
            return new String();
        }

        return result.Length <= _entryMaxLength ? source : new String(); // suppress possible input
    }
}
