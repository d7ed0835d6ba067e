// Stand-in for the framework resources (Android.Resource: android.R) of Mono.Android.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Id
        {
            /// <summary>android.R.id.content</summary>
            public const int Content = 16908290;
        }

    }
}
