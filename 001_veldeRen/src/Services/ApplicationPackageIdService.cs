using veldeRen.Application.Contracts;
using System.Diagnostics.CodeAnalysis;

#if ANDROID

    using AndroidApp = Android.App.Application;
#endif

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class ApplicationPackageIdService : IApplicationPackageIdService
{
    public string GetId()
    {
#if ANDROID
        return AndroidApp.Context?.PackageName;
#endif
    }
}
