/*
 * Code-behind for a page derived from VeldeRenPage, excluded from code coverage; its constructor
 * only loads the page's XAML layout.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Views.Messages
{
    [ExcludeFromCodeCoverage]
    public partial class MessageDetails : VeldeRenPage
    {
        public MessageDetails()
        {
            InitializeComponent();
        }
    }
}
