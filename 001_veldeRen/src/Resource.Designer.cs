// The Android resource ids of the app: the class the Android build generates from the app's resources
// (drawables, the floating window's layout and its views), written out here since no Android build runs. The ids
// are looked up by the Android stand-in's LayoutInflater/Resources.GetIdentifier.
namespace _Microsoft.Android.Resource.Designer
{
    public class ResourceConstant
    {
        public class Drawable
        {
            public const int ic_launcher = 0x7f080100;
            public const int velderen = 0x7f080101;
        }

        public class Id
        {
            public const int batteryButton = 0x7f090100;
            public const int gpsButton = 0x7f090101;
            public const int internetButton = 0x7f090102;
            public const int toggleButton = 0x7f090103;
        }

        public class Layout
        {
            public const int iconfloatingwindow = 0x7f0c0100;
        }
    }

    internal class Resource : ResourceConstant
    {
    }
}
