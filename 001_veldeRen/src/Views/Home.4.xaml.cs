using System.Reflection;
using Components.MAUI;
using Components.MAUI.Accessibility.Base;
using Components.MAUI.Extensions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;
using INameScope = Microsoft.Maui.Controls.Internals.INameScope;
using NameScope = Microsoft.Maui.Controls.Internals.NameScope;

namespace veldeRen.Views;

public partial class Home
{
	private sealed partial class bs
	{
		internal object LoadDataTemplate()
		{
			var tileButton = new TileButton();
			var nameScope = new NameScope();
			// The tile gets its own name scope, and every lookup below passes this same scope so
			// names resolve inside this template.
			NameScope.SetNameScope(tileButton, nameScope);

			var translate = new TranslateExtension { Key = "ConfigureRide" };
			tileButton.SetBinding(TileButton.ButtonTextProperty,
				ProvideBinding(translate, CreateServiceProvider(new object[] { tileButton }, TileButton.ButtonTextProperty, nameScope)));

			var iconTheme = new AppThemeBindingExtension
			{
				Light = "ic_configure_light",
				Dark = "ic_configure_dark"
			};
			// The icon names are fixed strings, so this needs only a target, not the parent chain
			// or name scope.
			tileButton.SetBinding(TileButton.IconImageSourceProperty,
				ProvideBinding(iconTheme, CreateTargetServiceProvider(tileButton, TileButton.IconImageSourceProperty)));

			var backgroundTheme = new AppThemeBindingExtension();
			backgroundTheme.Light = GetThemeResource("LightThemePrimaryBlueColor", backgroundTheme, tileButton, "Light", nameScope);
			backgroundTheme.Dark = GetThemeResource("DarkThemePrimaryBlueColor", backgroundTheme, tileButton, "Dark", nameScope);
			// Default repeats the light colour, so a theme that is neither light nor dark shows
			// the light-theme blue.
			backgroundTheme.Default = GetThemeResource("LightThemePrimaryBlueColor", backgroundTheme, tileButton, "Default", nameScope);
			tileButton.SetBinding(TileButton.BackgroundColorProperty,
				ProvideBinding(backgroundTheme, CreateTargetServiceProvider(tileButton, TileButton.BackgroundColorProperty)));

			var textTheme = new AppThemeBindingExtension();
			textTheme.Light = GetThemeResource("LightThemeCardBackgroundColor", textTheme, tileButton, "Light", nameScope);
			textTheme.Dark = GetThemeResource("DarkThemeColor", textTheme, tileButton, "Dark", nameScope);
			// Default repeats the light card colour, so an unspecified theme gets the light text
			// colour.
			textTheme.Default = GetThemeResource("LightThemeCardBackgroundColor", textTheme, tileButton, "Default", nameScope);
			tileButton.SetBinding(TileButton.TextColorProperty,
				ProvideBinding(textTheme, CreateTargetServiceProvider(tileButton, TileButton.TextColorProperty)));

			var fontFamily = GetResource("DefaultSemiBoldFont", new object[] { tileButton }, TileButton.ButtonLabelFontFamilyProperty, nameScope);
			tileButton.SetValue(TileButton.ButtonLabelFontFamilyProperty, fontFamily);

			var fontSize = GetResource("SmallFontSize", new object[] { tileButton }, TileButton.ButtonFontSizeProperty, nameScope);
			// The resource may be a binding (kept as is) or a boxed number; any other type fails
			// the cast and throws InvalidCastException.
			tileButton.SetValue(TileButton.ButtonFontSizeProperty, fontSize is BindingBase ? fontSize : (object)(double)fontSize);

			// The command path has no source set here, so it resolves against the tile's binding
			// context.
			tileButton.SetBinding(AccessibleElement.CommandProperty, new Binding("GoToRideConfigurationCommand"));
			return tileButton;
		}

		private static BindingBase ProvideBinding(IMarkupExtension<BindingBase> extension, XamlServiceProvider serviceProvider)
			=> extension.ProvideValue(serviceProvider);

		private static XamlServiceProvider CreateTargetServiceProvider(BindableObject target, BindableProperty property)
		{
			var serviceProvider = new XamlServiceProvider();
			serviceProvider.Add(typeof(IProvideValueTarget), new ValueTargetProvider(target, property));
			return serviceProvider;
		}

		private XamlServiceProvider CreateServiceProvider(object[] targets, object targetProperty, INameScope nameScope)
		{
			// Targets come first and the enclosing parent values follow, so resource lookup walks
			// from the tile outward through its parents; an empty targets array leaves only the
			// parents.
			var objectAndParents = new object[targets.Length + parentValues.Length];
			targets.CopyTo(objectAndParents, 0);
			parentValues.CopyTo(objectAndParents, targets.Length);

			var valueTarget = new SimpleValueTargetProvider(objectAndParents, targetProperty, new INameScope[] { nameScope }, root);
			var serviceProvider = new XamlServiceProvider();
			serviceProvider.Add(typeof(IProvideValueTarget), valueTarget);
			serviceProvider.Add(typeof(IReferenceProvider), valueTarget);
			serviceProvider.Add(typeof(IRootObjectProvider), valueTarget);
			return serviceProvider;
		}

		private object GetResource(string key, object[] targets, object targetProperty, INameScope nameScope)
			=> new StaticResourceExtension { Key = key }.ProvideValue(CreateServiceProvider(targets, targetProperty, nameScope));

		/// <summary>
		/// The target chain puts the theme extension first and the tile second, and the target
		/// property is the extension's Light, Dark or Default property, so the resource resolves as
		/// a value for that extension slot rather than for the tile.
		/// </summary>
		private object GetThemeResource(string key, AppThemeBindingExtension theme, TileButton tileButton, string propertyName, INameScope nameScope)
			=> GetResource(key, new object[] { theme, tileButton }, typeof(AppThemeBindingExtension).GetRuntimeProperty(propertyName), nameScope);
	}
}
