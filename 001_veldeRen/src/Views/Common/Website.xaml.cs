/*
 * Declares a page deriving from VeldeRenPage whose constructor just loads its XAML-defined
 * content.
 */
namespace veldeRen.Views.Common;

public partial class Website : global::veldeRen.Classes.Base.VeldeRenPage
{
	public Website()
	{
		InitializeComponent();
	}
}
