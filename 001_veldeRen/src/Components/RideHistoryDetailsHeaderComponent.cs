/*
 * Builds four stacked labels in code. All of them except the translated caption bind through paths
 * rooted at this component, so they follow whatever RideHistoryModel is set.
 */
using System.Diagnostics.CodeAnalysis;
using Components.MAUI.Extensions;
using veldeRen.Converters;
using veldeRen.Domain.Models.RideHistory;

namespace veldeRen.Components;

/// <summary>
/// Head of a ride's details: the kind of ride, its start date and its duration.
/// </summary>
[ExcludeFromCodeCoverage]
public class RideHistoryDetailsHeaderComponent : ContentView
{
    public static readonly BindableProperty RideHistoryModelProperty = BindableProperty.Create(
        nameof(RideHistoryModel), typeof(RideHistoryModel), typeof(RideHistoryDetailsHeaderComponent), null, BindingMode.OneWay);

    public RideHistoryModel RideHistoryModel
    {
        get => (RideHistoryModel)GetValue(RideHistoryModelProperty);
        set => SetValue(RideHistoryModelProperty, value);
    }

    public RideHistoryDetailsHeaderComponent()
    {
        var type = new Label { FontAttributes = FontAttributes.Bold };
        // The path starts at this component, so replacing RideHistoryModel updates the label. The
        // converter turns the ride type into display text.
        type.SetBinding(Label.TextProperty, new Binding("RideHistoryModel.Type", converter: new RideConfigurationTypeToStringConverter(), source: this));

        var dateCaption = new Label { TextTransform = TextTransform.Uppercase };
        // The caption is translated text that doesn't depend on the model. ProvideValue is called
        // without a service provider.
        dateCaption.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Key = "RideDate" }).ProvideValue(null));

        var date = new Label();
        // The fixed pattern gives a two-digit day and month, a four-digit year and 24-hour time,
        // whatever the device culture.
        date.SetBinding(Label.TextProperty, new Binding("RideHistoryModel.StartDate", stringFormat: "{0:dd.MM.yyyy HH:mm}", source: this));

        var duration = new Label();
        // In a TimeSpan custom format, colons must be escaped to appear as literals. For example,
        // 1 h 5 min 9 s shows as 01:05:09. The hh field holds only the hours within a day, so
        // whole days are not shown.
        duration.SetBinding(Label.TextProperty, new Binding("RideHistoryModel.Duration", stringFormat: "{0:hh\\:mm\\:ss}", source: this));

        Content = new VerticalStackLayout { Spacing = 4d, Children = { type, dateCaption, date, duration } };
    }
}
