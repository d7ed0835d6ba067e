/*
 * Page helpers. One swaps a page's status bar behavior for a new one with the given color and
 * style. The other shows a popup and returns a task that the popup's Displayed event finishes.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using StatusBarBehavior = CommunityToolkit.Maui.Behaviors.StatusBarBehavior;

namespace Components.MAUI.Extensions;

public static class PageExtensions
{
    public static void SetStatusBarColor([NotNull] this ContentPage page, Microsoft.Maui.Graphics.Color color, StatusBarStyle statusBarStyle = StatusBarStyle.LightContent)
    {
        try
        {
            // Matched by type name, and only the first match is removed, so at most one old status
            // bar behavior is replaced.
            var statusBarBehavior = page.Behaviors.FirstOrDefault(static b => b.GetType().Name == "StatusBarBehavior");
            if (statusBarBehavior is not null)
            {
                page.Behaviors.Remove(statusBarBehavior);
            }

            page.Behaviors.Add(new StatusBarBehavior { StatusBarStyle = statusBarStyle, StatusBarColor = color });
        }
        catch (Exception)
        {
        }
    }

    public static Task ShowPopupAndWaitForDisplayAsync([NotNull] this Page page, [NotNull] ExtendedPopup popup)
    {
        var taskCompletionSource = new TaskCompletionSource();

        void OnDisplayed(object? sender, EventArgs args)
        {
            popup.Displayed -= OnDisplayed;
            taskCompletionSource.SetResult();
        }

        // Subscribed before ShowPopup so a Displayed event raised during the call is not missed;
        // the handler detaches itself so SetResult runs once.
        popup.Displayed += OnDisplayed;
        page.ShowPopup(popup);

        return taskCompletionSource.Task;
    }
}
