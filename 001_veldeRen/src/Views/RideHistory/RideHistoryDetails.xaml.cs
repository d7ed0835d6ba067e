/*
 * Page code-behind whose constructor only builds the layout declared in its XAML.
 */
namespace veldeRen.Views.RideHistory {
    
    
    public partial class RideHistoryDetails : global::veldeRen.Classes.Base.VeldeRenPanelPage {
        
        public RideHistoryDetails() {
            // Named elements from the markup stay unset until this call has run.
            InitializeComponent();
        }
    }
}
