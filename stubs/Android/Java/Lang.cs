// Stand-in for Java.Lang (Mono.Android): the Java object base, java.lang.String, CharSequence and StringBuilder.
namespace Java.Lang
{
    /// <summary>Base of every bound Java class: here a plain disposable .NET object.</summary>
    public class Object : IDisposable
    {
        public Object() { }
        /// <summary>
        /// The ownership argument is ignored and the handle is only stored, so no JNI reference is
        /// taken or released as in Mono.Android.
        /// </summary>
        public Object(nint handle, Android.Runtime.JniHandleOwnership transfer) => Handle = handle;

        public nint Handle { get; }
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing only sets IsDisposed here, while in Mono.Android it also releases the Java
        /// peer's reference.
        /// </summary>
        protected virtual void Dispose(bool disposing) => IsDisposed = true;
    }

    public interface ICharSequence : IEnumerable<char>
    {
        int Length();
        char CharAt(int index);
        ICharSequence SubSequenceFormatted(int start, int end);
        string ToString();
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;
        public String() : this(string.Empty) { }
        public String(string value) => _value = value ?? string.Empty;
        public int Length() => _value.Length;
        public char CharAt(int index) => _value[index];
        public ICharSequence SubSequenceFormatted(int start, int end) => new String(_value[start..end]);
        public override string ToString() => _value;
        public IEnumerator<char> GetEnumerator() => _value.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        public static implicit operator String(string value) => new(value);
    }

    public sealed class StringBuilder : Object
    {
        private readonly System.Text.StringBuilder _builder;
        public StringBuilder(string value) => _builder = new System.Text.StringBuilder(value);

        /// <summary>Replaces the characters from start (inclusive) to end (exclusive).</summary>
        public StringBuilder Replace(int start, int end, string str)
        {
            end = System.Math.Min(end, _builder.Length);
            _builder.Remove(start, end - start).Insert(start, str);
            return this;
        }

        public override string ToString() => _builder.ToString();
    }
}

namespace Java.Interop
{
    /// <summary>Marks a method exported to Java; nothing to do here.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) => Name = name;
        public string? Name { get; }
    }
}

namespace Java.Util
{
    /// <summary>java.util.UUID over System.Guid.</summary>
    public sealed class UUID : Java.Lang.Object
    {
        private readonly Guid _value;
        private UUID(Guid value) => _value = value;

        /// <summary>A UUID from its most and least significant 64 bits.</summary>
        public UUID(long mostSigBits, long leastSigBits)
        {
            Span<byte> bytes = stackalloc byte[16];
            System.Buffers.Binary.BinaryPrimitives.WriteInt64BigEndian(bytes, mostSigBits);
            System.Buffers.Binary.BinaryPrimitives.WriteInt64BigEndian(bytes[8..], leastSigBits);
            _value = new Guid(bytes, bigEndian: true);
        }
        public static UUID RandomUUID() => new(Guid.NewGuid());
        public override string ToString() => _value.ToString();
    }
}
