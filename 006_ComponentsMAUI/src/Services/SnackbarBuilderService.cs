/*
 * Fluent builder around one snackbar. Each With method changes the snackbar created with the
 * builder and returns the builder for chaining. Build hands back that same instance, so a builder
 * configures exactly one snackbar.
 */
using System;
using Components.MAUI.Interfaces;
using Components.MAUI.Services.Interfaces;

namespace Components.MAUI.Services;

/// <summary>Collects a snackbar's options and builds the platform snackbar with them.</summary>
public class SnackbarBuilderService : ISnackbarBuilderService
{
    /// <summary>
    /// Auto-dismiss is on unless WithoutAutoDismission is called.
    /// </summary>
    private readonly Platforms.Android.Components.Snackbar _snackbar = new() { IsAutoDismissible = true };

    public ISnackbar Build() => _snackbar;

    /// <summary>
    /// Content options are added through the ISnackbar interface, which is why _snackbar is cast on
    /// each call.
    /// </summary>
    public ISnackbarBuilderService WithIcon(string? resourceName = null)
    {
        ((ISnackbar)_snackbar).AddIcon(resourceName);
        return this;
    }

    public ISnackbarBuilderService WithDescription(string description)
    {
        ((ISnackbar)_snackbar).AddDescription(description);
        return this;
    }

    public ISnackbarBuilderService WithFooter(string footer)
    {
        ((ISnackbar)_snackbar).AddFooter(footer);
        return this;
    }

    public ISnackbarBuilderService WithCloseButton()
    {
        ((ISnackbar)_snackbar).AddCloseButton();
        return this;
    }

    public ISnackbarBuilderService WithActionButton(string buttonTitle, EventHandler action)
    {
        ((ISnackbar)_snackbar).AddActionButton(buttonTitle, action);
        return this;
    }

    public ISnackbarBuilderService WithPlatformAccessibility(long? readingDelay = 200)
    {
        ((ISnackbar)_snackbar).AddPlatformAccessibility(readingDelay);
        return this;
    }

    /// <summary>
    /// Text wrapping and auto-dismiss are set as properties on the platform snackbar itself, not
    /// through ISnackbar.
    /// </summary>
    public ISnackbarBuilderService WithWrappedText()
    {
        _snackbar.HasWrappedText = true;
        return this;
    }

    public ISnackbarBuilderService WithoutAutoDismission()
    {
        _snackbar.IsAutoDismissible = false;
        return this;
    }
}
