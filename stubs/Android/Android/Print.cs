// Stand-in for Android.Print (Mono.Android): the print manager lays out and writes each job through its adapter
// and keeps the printed bytes.
using Android.OS;

namespace Android.Print
{
    public class PrintAttributes : Java.Lang.Object { }

    public sealed class PageRange : Java.Lang.Object
    {
        private PageRange(int start, int end) => (Start, End) = (start, end);
        public int Start { get; }
        public int End { get; }
        public static PageRange? AllPages { get; } = new(0, int.MaxValue);
    }

    public enum PrintContentType { Document = 0, Photo = 1, Unknown = -1 }

    public sealed class PrintDocumentInfo : Java.Lang.Object
    {
        private PrintDocumentInfo(string name, PrintContentType contentType, int pageCount) =>
            (Name, ContentType, PageCount) = (name, contentType, pageCount);

        public string Name { get; }
        public PrintContentType ContentType { get; }
        public int PageCount { get; }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly string _name;
            private PrintContentType _contentType = PrintContentType.Unknown;
            private int _pageCount = -1;
            public Builder(string name) => _name = name;
            public Builder SetContentType(PrintContentType type) { _contentType = type; return this; }
            public Builder SetPageCount(int pageCount) { _pageCount = pageCount; return this; }
            public PrintDocumentInfo Build() => new(_name, _contentType, _pageCount);
        }
    }

    public class LayoutResultCallback : Java.Lang.Object
    {
        public PrintDocumentInfo? Info { get; private set; }
        public bool Cancelled { get; private set; }
        public virtual void OnLayoutFinished(PrintDocumentInfo? info, bool changed) => Info = info;
        public virtual void OnLayoutCancelled() => Cancelled = true;
    }

    public class WriteResultCallback : Java.Lang.Object
    {
        public PageRange[]? WrittenPages { get; private set; }
        public virtual void OnWriteFinished(PageRange[]? pages) => WrittenPages = pages;
    }

    public abstract class PrintDocumentAdapter : Java.Lang.Object
    {
        public abstract void OnLayout(PrintAttributes? oldAttributes, PrintAttributes? newAttributes, CancellationSignal? cancellationSignal, LayoutResultCallback? callback, Bundle? extras);
        public abstract void OnWrite(PageRange[]? pages, ParcelFileDescriptor? destination, CancellationSignal? cancellationSignal, WriteResultCallback callback);
    }

    public sealed class PrintJob : Java.Lang.Object
    {
        internal PrintJob(string name, PrintDocumentInfo? info, byte[] document) => (Name, Info, Document) = (name, info, document);
        public string Name { get; }
        public PrintDocumentInfo? Info { get; }
        public byte[] Document { get; }
    }

    public class PrintManager : Java.Lang.Object
    {
        private readonly List<PrintJob> _jobs = new();

        public IList<PrintJob> PrintJobs => _jobs;

        public PrintJob Print(string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes? attributes)
        {
            var layout = new LayoutResultCallback();
            documentAdapter.OnLayout(null, attributes, new CancellationSignal(), layout, null);
            using var output = new MemoryStream();
            documentAdapter.OnWrite([PageRange.AllPages!], new ParcelFileDescriptor(new Java.IO.FileDescriptor(output)), new CancellationSignal(), new WriteResultCallback());
            var job = new PrintJob(printJobName, layout.Info, output.ToArray());
            _jobs.Add(job);
            return job;
        }
    }
}
