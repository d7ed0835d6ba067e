using veldeRen.Components.Base;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Components
{
	/// <summary>
	/// Component to display a vehicle's information, such as license plate number,
	/// vehicle model, prepaid balance and postpaid account number.
	/// It also contains a button to change the selected vehicle.
	/// </summary>
	[ExcludeFromCodeCoverage]    //XAML Components cannot OFICIALLY be tested. Only its code behind
	public partial class VehicleComponent : VehicleComponentBase
	{
		/// <summary>
		/// Layout, bindings and row visibility are declared in the XAML; the bindable properties
		/// come from VehicleComponentBase.
		/// </summary>
		public VehicleComponent()
		{
			// Must run before any named element or XAML binding is used.
			InitializeComponent();
		}
	}
}
