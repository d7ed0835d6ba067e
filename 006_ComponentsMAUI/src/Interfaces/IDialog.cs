/*
 * Contract for a modal dialog overlay. Show takes all the texts and button handlers in one call.
 * The default Clean method sets every text and handler property to null, so a dialog shown again
 * keeps nothing from its last showing.
 */
using System;
using Microsoft.Maui;

namespace Components.MAUI.Interfaces;

/// <summary>A modal dialog with a title, a message, an action button and a cancel button.</summary>
public interface IDialog : IOnScreenOverlay
{
    string Title { get; set; }
    string Description { get; set; }
    string ActionButtonTitle { get; set; }
    string SecondaryActionButtonTitle { get; set; }
    string CancelButtonTitle { get; set; }
    string ActionButtonAccessibilityLabel { get; set; }
    EventHandler ActionButtonEventHandler { get; set; }
    EventHandler SecondaryActionButtonEventHandler { get; set; }
    EventHandler CancelButtonEventHandler { get; set; }

    /// <summary>
    /// Only the title, description, action and cancel texts and the action handler are required.
    /// The cancel handler, accessibility label, secondary button and back-press cancelling may be
    /// left out.
    /// </summary>
    void Show(IView anchor, string title, string description, string actionButtonTitle, string cancelButtonTitle,
        EventHandler actionButtonAction, EventHandler cancelAction = null, string actionButtonAccessibilityLabel = null,
        bool cancelOnBackPressed = false, EventHandler secondaryActionButtonAction = null, string secondaryActionButtonTitle = null);

    /// <summary>Forgets what the dialog showed and the actions it held.</summary>
    public void Clean()
    {
        Title = null;
        Description = null;
        ActionButtonTitle = null;
        SecondaryActionButtonTitle = null;
        CancelButtonTitle = null;
        ActionButtonAccessibilityLabel = null;
        // Setting the handlers to null also lets go of any objects those delegates capture.
        ActionButtonEventHandler = null;
        SecondaryActionButtonEventHandler = null;
        CancelButtonEventHandler = null;
    }
}
