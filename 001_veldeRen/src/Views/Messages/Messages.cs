/*
 * Code-behind for a partial page class derived from VeldeRenPage, whose constructor only loads the
 * page's declared layout.
 */
using Components.MAUI.Extensions;
using CommunityToolkit.Maui.Converters;
using veldeRen.Classes;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Layouts;
using veldeRen.Model.Messages;
using veldeRen.ViewModels.Messages;
using System.Diagnostics.CodeAnalysis;
using Components.MAUI;

namespace veldeRen.Views.Messages
{
    [ExcludeFromCodeCoverage]
    public partial class Messages : VeldeRenPage
    {
        public Messages()
        {
            // Any constructor code added later that touches named controls must come after this
            // call.
            InitializeComponent();
        }
    }
}
