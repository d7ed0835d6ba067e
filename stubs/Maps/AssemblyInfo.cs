// Stand-in for the maps XAML namespace (Microsoft.Maui.Controls.Maps): maps:Map, maps:Pin, maps:MapSpan.
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui/maps", "Microsoft.Maui.Controls.Maps")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui/maps", "Microsoft.Maui.Maps")]
