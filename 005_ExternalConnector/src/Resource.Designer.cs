#pragma warning disable 1591

namespace ExternalConnector
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Android.Resource.Designer", "16.0.0.0")]
	public partial class Resource : global::_Microsoft.Android.Resource.Designer.Resource
	{
	}
}
#pragma warning restore 1591
