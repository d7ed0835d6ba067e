/*
 * Shows a light gray shadow on the border only while the scroll view's content is taller than its
 * height plus one unit. For example, with a height of 400, content of 401 gets no shadow and
 * content of 402 gets one.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls;

namespace veldeRen.Providers;

[ExcludeFromCodeCoverage]
public static class ScrollViewContentBorderProvider
{
    public static void SetBorderShadowDependingOnScrollViewContentSize(
        [NotNull] Border border,
        [NotNull] ScrollView scrollView)
    {
        if (scrollView.Content.Height > scrollView.Height + 1)
        {
            border.Shadow = new Shadow { Brush = Brush.LightGray };
        }
        else
        {
            border.Shadow = null;
        }
    }
}
