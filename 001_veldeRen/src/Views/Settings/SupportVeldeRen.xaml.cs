namespace veldeRen.Views.Settings
{
	public partial class SupportVeldeRen : global::veldeRen.Classes.Base.VeldeRenPage
	{
		public SupportVeldeRen()
		{
			// Builds the XAML page, whose bindings compile against SupportVeldeRenVM.
			InitializeComponent();
		}
	}
}
