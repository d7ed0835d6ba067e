namespace veldeRen.Classes.Base
{
    /// <summary>
    /// Page whose whole body is PageContent (also what XAML puts directly under the page).
    /// </summary>
    [ContentProperty(nameof(PageContent))]
    public class VeldeRenPage : VeldeRenPageBase
    {
        public static readonly BindableProperty PageContentProperty =
            BindableProperty.Create(nameof(PageContent), typeof(View), typeof(VeldeRenPage), null,
                propertyChanged: (bindable, _, newValue) => ((VeldeRenPage)bindable).Body = newValue as View);

        public VeldeRenPage()
        {
        }

        public VeldeRenPage(object viewModel)
        {
            BindingContext = viewModel;
        }

        public View PageContent
        {
            get => (View)GetValue(PageContentProperty);
            set => SetValue(PageContentProperty, value);
        }
    }
}
