/*
 * A content view that attaches the scroll-to-element behavior to itself, so showing it scrolls
 * ParentScrollView to it.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Behaviors;

namespace veldeRen.Classes.Base
{
    [ExcludeFromCodeCoverage]
    public class ScrollableToElement : ContentView
    {
        public ScrollableToElement()
        {
            Behaviors.Add(new ScrollToElementIfVisibleBehavior());
        }

        /// <summary>
        /// Nothing scrolls unless this is set, and the getter returns null for a non-ScrollView
        /// value.
        /// </summary>
        public ScrollView ParentScrollView
        {
            get => GetValue(ParentScrollViewProperty) as ScrollView;
            set => SetValue(ParentScrollViewProperty, value);
        }

        public static readonly BindableProperty ParentScrollViewProperty =
            BindableProperty.Create(nameof(ParentScrollView), typeof(ScrollView), typeof(ScrollableToElement));
    }
}
