/*
 * Shows a snackbar built from the given options over the current page. Snackbars that do not
 * dismiss themselves are tracked in a list shared by all instances. Each removes itself from the
 * list when detached from its parent, and ClosePermanentSnackbars closes whatever is still
 * tracked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.MAUI.Extensions;
using Components.MAUI.Interfaces;
using Components.MAUI.Services.Interfaces;

namespace Components.MAUI.Services;

/// <summary>Shows snackbars over the current page; the ones that stay until closed are kept to close them later.</summary>
public class SnackbarService : ISnackbarService
{
    /// <summary>
    /// Static, so snackbars shown through any service instance can be closed from another. Every
    /// access is done under a lock on the list.
    /// </summary>
    private static readonly List<ISnackbar> PermanentSnackbars = new();
    public void ShowSnackbar(
        string title,
        string? description = null,
        bool showIcon = true,
        SnackbarType snackbarType = SnackbarType.Positive,
        bool isAutoDismissible = true,
        bool usePlatformAccessibility = false,
        bool wrapText = false,
        string? footer = null,
        bool hasCloseButton = false,
        TimeSpan? duration = null)
    {
        // A new builder each time: a builder holds the one snackbar it builds.
        var builder = new SnackbarBuilderService();
        if (showIcon) builder.WithIcon();
        if (!string.IsNullOrWhiteSpace(description)) builder.WithDescription(description);
        if (!string.IsNullOrWhiteSpace(footer)) builder.WithFooter(footer);
        if (usePlatformAccessibility) builder.WithPlatformAccessibility();
        if (wrapText) builder.WithWrappedText();

        var snackbar = builder.Build();
        // Auto-dismiss is passed to Show below rather than set on the builder, and here it decides
        // whether the snackbar is tracked.
        if (!isAutoDismissible)
        {
            lock (PermanentSnackbars) PermanentSnackbars.Add(snackbar);
            snackbar.OnDetachedFromParent += (_, _) =>
            {
                lock (PermanentSnackbars) PermanentSnackbars.Remove(snackbar);
            };
        }

        // The anchor is the page current at show time.
        var anchor = Microsoft.Maui.Controls.Application.Current.GetCurrentPage();
        snackbar.Show(anchor, snackbarType, title, duration, SnackbarPositioning.Top, isAutoDismissible, hasCloseButton);
    }

    public void ClosePermanentSnackbars()
    {
        List<ISnackbar> snackbars;
        // Closing happens on a copy outside the lock. Closing a snackbar may detach it, and its
        // detach handler removes it from the list, which would break an iteration over the list
        // itself.
        lock (PermanentSnackbars) snackbars = PermanentSnackbars.ToList();
        foreach (var snackbar in snackbars)
            snackbar.CloseSnackbar();
    }
}
