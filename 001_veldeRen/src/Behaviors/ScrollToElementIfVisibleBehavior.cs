/*
 * Makes a parent ScrollView scroll to a ScrollableToElement when that element becomes visible. It
 * subscribes to the element's PropertyChanged when attached and unsubscribes when detaching. The
 * handler acts only on IsVisible changes, and only for a visible element whose ParentScrollView is
 * set.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Behaviors
{
    [ExcludeFromCodeCoverage]
    public class ScrollToElementIfVisibleBehavior : Behavior<VisualElement>
    {
        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            if (bindable is not null)
                bindable.PropertyChanged += OnElementPropertyChanged;
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            base.OnDetachingFrom(bindable);
            if (bindable is not null)
                bindable.PropertyChanged -= OnElementPropertyChanged;
        }

        private async void OnElementPropertyChanged(
            object sender, 
            PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == VisualElement.IsVisibleProperty.PropertyName)
                {
                    if (sender is ScrollableToElement bindable &&
                        bindable.IsVisible &&
                        bindable.ParentScrollView is not null)
                    {
                        // Layout is forced first so the newly shown element has a position before
                        // the scroll target is worked out.
                        bindable.ParentScrollView.ForceLayout();

                        await Task.Delay(250);

                        // Scrolls without animation so the element's end lines up with the
                        // viewport.
                        await bindable.ParentScrollView.ScrollToAsync(bindable, ScrollToPosition.End, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
    }
}
