/*
 * Declares a page excluded from code coverage whose constructor only builds its generated
 * components.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Classes.Base;

namespace veldeRen.Views.ZslObu.Monitoring;

[ExcludeFromCodeCoverage]
public partial class InProgress : VeldeRenPage
{
	public InProgress()
	{
		InitializeComponent();
	}
}
