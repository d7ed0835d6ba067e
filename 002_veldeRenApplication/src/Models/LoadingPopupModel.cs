using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Application.Models;

/// <summary>
/// What the loading popup shows: a message and the name of an image.
/// </summary>
[ExcludeFromCodeCoverage]
public class LoadingPopupModel
{
    public string Message { get; set; }

    public string Image { get; set; }
}
