/*
 * XAML markup extension that turns its Key content into a one-way binding to the localization
 * manager's indexer entry for that key, so the target follows that entry's change notifications.
 */
using Microsoft.Maui.Controls.Xaml;
using BindingBase = Microsoft.Maui.Controls.BindingBase;

namespace Components.MAUI.Extensions;

[ContentProperty(nameof(Key))]
public class TranslateExtension : IMarkupExtension<BindingBase>
{
    public BindingBase ProvideValue(IServiceProvider serviceProvider)
    {
        return new Binding { Mode = BindingMode.OneWay, Path = "[" + Key + "]", Source = Localization.LocalizationResourceManager.Instance };
    }

    public string Key { get; set; } = string.Empty;

    object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
}
