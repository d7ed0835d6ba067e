// Stand-in for Java.IO / Java.Nio.Channels (Mono.Android): file streams over System.IO.
namespace Java.IO
{
    /// <summary>An open file: here a System.IO stream.</summary>
    public sealed class FileDescriptor : Java.Lang.Object
    {
        public FileDescriptor(Stream stream) => Stream = stream;
        internal Stream Stream { get; }
    }

    public class FileInputStream : Java.Lang.Object
    {
        private readonly Stream _stream;
        public FileInputStream(string path) => _stream = File.OpenRead(path);
        public Java.Nio.Channels.FileChannel? Channel => new(_stream);
        public void Close() => _stream.Dispose();
        protected override void Dispose(bool disposing)
        {
            if (disposing) _stream.Dispose();
            base.Dispose(disposing);
        }
    }

    public class FileOutputStream : Java.Lang.Object
    {
        private readonly Stream _stream;
        public FileOutputStream(string path) => _stream = File.Create(path);
        public FileOutputStream(FileDescriptor? fd) => _stream = fd?.Stream ?? throw new ArgumentNullException(nameof(fd));
        public Java.Nio.Channels.FileChannel? Channel => new(_stream);
        public void Write(byte[] buffer) => _stream.Write(buffer);
        public void Close() => _stream.Dispose();
        protected override void Dispose(bool disposing)
        {
            if (disposing) _stream.Flush();
            base.Dispose(disposing);
        }
    }
}

namespace Java.Nio.Channels
{
    public sealed class FileChannel : Java.Lang.Object
    {
        private readonly Stream _stream;
        internal FileChannel(Stream stream) => _stream = stream;
        public long Size() => _stream.Length;

        /// <summary>
        /// Unlike java.nio, whose transferTo leaves the source channel's position alone, this moves
        /// the source stream to position and past the bytes read, and reads with a single Read
        /// call.
        /// </summary>
        public long TransferTo(long position, long count, FileChannel? target)
        {
            _stream.Position = position;
            var buffer = new byte[count];
            var read = _stream.Read(buffer, 0, (int)count);
            target?._stream.Write(buffer, 0, read);
            target?._stream.Flush();
            return read;
        }
    }
}
