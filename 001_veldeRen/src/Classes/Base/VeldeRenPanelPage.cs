/*
 * Fills the page body with a DefaultLayout whose body is a vertical stack of three fixed
 * ContentView hosts, for Header, TopContent and BottomContent in that order. Setting one of those
 * properties only swaps its host's content, so the stack order never changes. FooterContent goes
 * straight to the layout's Footer. NavbarVisible and the inherited NoNetworkInfoVisible reach the
 * layout through bindings made in the constructor.
 */
using veldeRen.Layouts;

namespace veldeRen.Classes.Base
{
    /// <summary>
    /// Page laid out as a navigation bar, a header, top and bottom content one under the other,
    /// and a footer, in the app's DefaultLayout.
    /// </summary>
    public class VeldeRenPanelPage : VeldeRenPageBase
    {
        /// <summary>
        /// The three stacked parts share one factory, which chooses the host from the property
        /// name.
        /// </summary>
        public static readonly BindableProperty HeaderProperty = CreateViewProperty(nameof(Header));
        public static readonly BindableProperty TopContentProperty = CreateViewProperty(nameof(TopContent));
        public static readonly BindableProperty BottomContentProperty = CreateViewProperty(nameof(BottomContent));

        /// <summary>
        /// Unlike the stacked parts, the footer is handed to the layout directly. Null, or a value
        /// that isn't a View, clears it.
        /// </summary>
        public static readonly BindableProperty FooterContentProperty =
            BindableProperty.Create(nameof(FooterContent), typeof(View), typeof(VeldeRenPanelPage), null,
                propertyChanged: (bindable, _, newValue) => ((VeldeRenPanelPage)bindable)._layout.Footer = newValue as View);

        public static readonly BindableProperty NavbarVisibleProperty =
            BindableProperty.Create(nameof(NavbarVisible), typeof(bool), typeof(VeldeRenPanelPage), true);

        /// <summary>
        /// Created in the constructor, so it exists before any footer change can reach it.
        /// </summary>
        private readonly DefaultLayout _layout;
        private readonly ContentView _header = new();
        private readonly ContentView _topContent = new();
        private readonly ContentView _bottomContent = new();

        public VeldeRenPanelPage()
        {
            // The hosts are placed once here, so later property changes only change what each host
            // shows.
            _layout = new DefaultLayout
            {
                Body = new VerticalStackLayout { Children = { _header, _topContent, _bottomContent } }
            };
            // Both bindings use the page as source, so the layout follows the page's own
            // properties rather than the BindingContext.
            _layout.SetBinding(DefaultLayout.HeaderVisibleProperty, new Binding(nameof(NavbarVisible), source: this));
            _layout.SetBinding(DefaultLayout.NoNetworkInfoVisibleProperty, new Binding(nameof(NoNetworkInfoVisible), source: this));

            Body = _layout;
        }

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public View TopContent
        {
            get => (View)GetValue(TopContentProperty);
            set => SetValue(TopContentProperty, value);
        }

        public View BottomContent
        {
            get => (View)GetValue(BottomContentProperty);
            set => SetValue(BottomContentProperty, value);
        }

        public View FooterContent
        {
            get => (View)GetValue(FooterContentProperty);
            set => SetValue(FooterContentProperty, value);
        }

        public bool NavbarVisible
        {
            get => (bool)GetValue(NavbarVisibleProperty);
            set => SetValue(NavbarVisibleProperty, value);
        }

        /// <summary>
        /// Each call creates a separate BindableProperty, and its change callback keeps the name it
        /// was created with.
        /// </summary>
        private static BindableProperty CreateViewProperty(string name) =>
            BindableProperty.Create(name, typeof(View), typeof(VeldeRenPanelPage), null,
                propertyChanged: (bindable, _, newValue) =>
                {
                    var page = (VeldeRenPanelPage)bindable;
                    // The name selects the host. For example, TopContent maps to _topContent, and
                    // any name other than Header or TopContent, which here means BottomContent,
                    // falls through to _bottomContent.
                    ContentView host = name switch
                    {
                        nameof(Header) => page._header,
                        nameof(TopContent) => page._topContent,
                        _ => page._bottomContent
                    };
                    // Null, or a value that isn't a View, empties the host.
                    host.Content = newValue as View;
                });
    }
}
