/*
 * Sends an existing PDF file to the Android print service. Print checks that the file exists,
 * takes the print manager from the current activity and starts a job with a PrintPdfAdapter for
 * that path. The framework then calls the adapter's OnLayout, which reports document info with an
 * unknown page count. It next calls OnWrite, which copies the file's bytes unchanged into the
 * destination descriptor and reports all pages as written.
 */
using Android.Content;
using Android.Print;
using Microsoft.Maui.Controls;
using System.Diagnostics.CodeAnalysis;
using Application = Android.App.Application;

namespace Components.MAUI.Pdf;

/// <summary>
/// Class for printing pdf files.
/// </summary>
[ExcludeFromCodeCoverage]
public static class PdfPrinter
{
    /// <summary>
    /// Print the given pdf file from file Path.
    /// </summary>
    /// <param name="filePath">Path to the pdf file to print.</param>
    public static void Print(string filePath)
    {
        // Checking first means a missing file throws FileNotFoundException before any platform
        // service is used.
        if (!File.Exists(filePath))
        {
            throw new FileNotFoundException("File not found", filePath);
        }
        var context = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity as Context;
        var printManager = context!.GetSystemService(Context.PrintService) as PrintManager;

        // Create a print adapter that can print the PDF
        var printAdapter = new PrintPdfAdapter(filePath);

        // Start the print job
        printManager!.Print("PrintJobName", printAdapter, null);
    }
}

[ExcludeFromCodeCoverage]
public class PrintPdfAdapter : PrintDocumentAdapter
{
    private string _filePath;

    public PrintPdfAdapter(string filePath)
    {
        _filePath = filePath;
    }

    public override void OnLayout(PrintAttributes? oldAttributes, PrintAttributes? newAttributes, Android.OS.CancellationSignal? cancellationSignal, LayoutResultCallback? callback, global::Android.OS.Bundle? extras)
    {
        // A cancelled layout is reported through the callback and stops before any document info
        // is built.
        if (cancellationSignal!=null && cancellationSignal.IsCanceled)
        {
            callback?.OnLayoutCancelled();
            return;
        }

        using (PrintDocumentInfo.Builder builder = new PrintDocumentInfo.Builder(Path.GetFileName(_filePath)))
        {
            // A page count of -1 marks the count as unknown, so the print framework works it out
            // from the PDF itself.
            builder.SetContentType(PrintContentType.Document)
                .SetPageCount(-1);

            PrintDocumentInfo pdi = builder.Build();
            // Passing true tells the framework the layout changed, which leads it to request a
            // write.
            callback?.OnLayoutFinished(pdi, true);
        }
    }

    public override void OnWrite(PageRange[]? pages, global::Android.OS.ParcelFileDescriptor? destination, Android.OS.CancellationSignal? cancellationSignal, WriteResultCallback callback)
    {
        using (Java.IO.FileInputStream fis = new Java.IO.FileInputStream(_filePath))
        {
            if (destination is not null)
            {
                using (Java.IO.FileOutputStream fos = new Java.IO.FileOutputStream(destination.FileDescriptor))
                {
                    // The whole file is copied from offset 0 to its full size, whatever page
                    // ranges were requested.
                    fis.Channel!.TransferTo(0L, fis.Channel.Size(), fos.Channel);
                }
            }

            // All pages are reported as written, matching the full-file copy above.
            if (PageRange.AllPages is not null)
            {
                callback?.OnWriteFinished(new[] { PageRange.AllPages });
            }
        }
    }
}
