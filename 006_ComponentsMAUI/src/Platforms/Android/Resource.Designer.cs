// The Android resource ids of this library: the class the Android build generates from the library's
// resources (layouts, ids, drawables, styles), written out here since no Android build runs. The ids are looked
// up by the Android stand-in's LayoutInflater/Resources.GetIdentifier.
namespace _Microsoft.Android.Resource.Designer
{
    internal partial class Resource
    {
        public partial class Drawable
        {
            public const int activity_indicator = 0x7f080000;
            public const int close_icon = 0x7f080001;
            public const int close_icon_dark = 0x7f080002;
            public const int error = 0x7f080003;
            public const int error_dark = 0x7f080004;
            public const int info = 0x7f080005;
            public const int info_dark = 0x7f080006;
            public const int positive = 0x7f080007;
            public const int positive_dark = 0x7f080008;
            public const int warning = 0x7f080009;
            public const int warning_dark = 0x7f08000a;
        }

        public partial class Id
        {
            public const int action_sheet_button = 0x7f090000;
            public const int action_sheet_recycler_view = 0x7f090001;
            public const int action_sheet_title = 0x7f090002;
            public const int auto_complete_item_text = 0x7f090003;
            public const int bottom_sheet_close_button = 0x7f090004;
            public const int bottom_sheet_description = 0x7f090005;
            public const int bottom_sheet_text_view = 0x7f090006;
            public const int dialog_button_action = 0x7f090007;
            public const int dialog_button_cancel = 0x7f090008;
            public const int dialog_button_secondary_action = 0x7f090009;
            public const int dialog_message = 0x7f09000a;
            public const int dialog_title = 0x7f09000b;
            public const int indicator_image_view = 0x7f09000c;
            public const int indicator_text_view = 0x7f09000d;
            public const int snackbar_button_action = 0x7f09000e;
            public const int snackbar_button_close = 0x7f09000f;
            public const int snackbar_card = 0x7f090010;
            public const int snackbar_color_indicator = 0x7f090011;
            public const int snackbar_description = 0x7f090012;
            public const int snackbar_footer = 0x7f090013;
            public const int snackbar_icon = 0x7f090014;
            public const int snackbar_title = 0x7f090015;
        }

        public partial class Layout
        {
            public const int layout_action_sheet = 0x7f0c0000;
            public const int layout_action_sheet_button = 0x7f0c0001;
            public const int layout_auto_complete_item = 0x7f0c0002;
            public const int layout_bottom_sheet = 0x7f0c0003;
            public const int layout_dialog = 0x7f0c0004;
            public const int layout_loading_indicator = 0x7f0c0005;
            public const int layout_snackbar = 0x7f0c0006;
        }

        public partial class Style
        {
            public const int AppBottomSheetDialog = 0x7f130000;
            public const int FullScreenDialog = 0x7f130001;
            public const int FullScreenDialog_AnimationStyle = 0x7f130002;
            public const int FullScreenDialog_NoAnimationStyle = 0x7f130003;
        }
    }
}

namespace Components.MAUI
{
    /// <summary>The library's Resource class in its root namespace, as the Android build generates it.</summary>
    internal sealed partial class Resource : _Microsoft.Android.Resource.Designer.Resource
    {
    }
}
