/*
 * Code-behind of the messages context-menu popup; its constructor only loads the XAML layout.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Popups.Messages;

[ExcludeFromCodeCoverage]
public partial class MessagesContextMenuPopup : VeldeRenPopup
{
    public MessagesContextMenuPopup() => InitializeComponent();
}
