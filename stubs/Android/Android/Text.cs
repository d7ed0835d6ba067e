// Stand-in for Android.Text (+ .Method, .Style) (Mono.Android): input filters, spans, key listeners, input types.
using Java.Lang;

namespace Android.Text
{
    public interface ISpanned : ICharSequence { }

    public interface IInputFilter
    {
        ICharSequence? FilterFormatted(ICharSequence? source, int start, int end, ISpanned? dest, int dstart, int dend);
    }

    [Flags]
    public enum SpanTypes { ExclusiveExclusive = 33, InclusiveInclusive = 18 }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        NumberFlagDecimal = 8192,
        TextFlagNoSuggestions = 524288,
    }

    public class SpannableString : Java.Lang.Object, ISpanned
    {
        private readonly string _text;
        public SpannableString(string text) => _text = text ?? string.Empty;
        public List<(object Span, int Start, int End, SpanTypes Flags)> Spans { get; } = new();
        public void SetSpan(object what, int start, int end, SpanTypes flags) => Spans.Add((what, start, end, flags));
        public int Length() => _text.Length;
        public char CharAt(int index) => _text[index];
        public ICharSequence SubSequenceFormatted(int start, int end) => new Java.Lang.String(_text[start..end]);
        public override string ToString() => _text;
        public IEnumerator<char> GetEnumerator() => _text.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Spanned text as an input filter sees its destination.</summary>
    public sealed class SpannedString : SpannableString
    {
        public SpannedString(string text) : base(text) { }
    }

    public static class TextUtils
    {
        public enum TruncateAt { Start = 0, Middle = 1, End = 2, Marquee = 3 }
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener
    {
        /// <summary>Whether the listener lets the character through.</summary>
        bool Accepts(char c);
    }

    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        private readonly string _accepted;
        private DigitsKeyListener(string accepted) => _accepted = accepted;
        public static DigitsKeyListener GetInstance(string? accepted) => new(accepted ?? string.Empty);
        public bool Accepts(char c) => _accepted.Contains(c);
    }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Android.Graphics.Color color) => ForegroundColor = color.ToArgb();
        public int ForegroundColor { get; }
    }
}
