/*
 * A MAUI content view that holds ride "sent" data in bindable properties. Assigning a SentItem
 * triggers a property-changed callback, which uses AutoMapper, resolved from the Prism container,
 * to convert it into a SentModel and store it in SentModel. The other properties are stored only
 * and exchanged through bindings.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using AutoMapper;
using veldeRen.Domain.Models.Backend.SENT;
using veldeRen.Domain.Models.RideConfiguration;
using Microsoft.Maui.Controls.Internals;
using Prism.Ioc;

namespace veldeRen.Components;

[ExcludeFromCodeCoverage]
public partial class SentInfoComponent : ContentView
{
    public SentItem SentItem
    {
        get => (SentItem)GetValue(SentItemProperty);
        set => SetValue(SentItemProperty, value);
    }

    /// <summary>
    /// Derived from SentItem by the callback below, but it can also be set directly; the next
    /// SentItem change overwrites it.
    /// </summary>
    public SentModel SentModel
    {
        get => (SentModel)GetValue(SentModelProperty);
        set => SetValue(SentModelProperty, value);
    }

    public ICommand MoreCommand
    {
        get => (ICommand)GetValue(MoreCommandProperty);
        set => SetValue(MoreCommandProperty, value);
    }

    public object MoreCommandParameter
    {
        get => GetValue(MoreCommandParameterProperty);
        set => SetValue(MoreCommandParameterProperty, value);
    }

    public bool IsSentSelected
    {
        get => (bool)GetValue(IsSentSelectedProperty);
        set => SetValue(IsSentSelectedProperty, value);
    }

    public static readonly BindableProperty SentItemProperty = BindableProperty.Create(
        nameof(SentItem), typeof(SentItem), typeof(SentInfoComponent), null, BindingMode.OneWay, null,
        (bindable, _, newValue) =>
        {
            var sent = (SentInfoComponent)bindable;
            // A null or non-SentItem value skips mapping, so the previous SentModel stays in place
            // rather than being cleared.
            if (newValue is SentItem sentItem)
            {
                // The mapper is resolved on every change, so ContainerLocator.Current must already
                // hold an IMapper registration before a SentItem is assigned.
                sent.SentModel = IContainerProviderExtensions.Resolve<IMapper>(ContainerLocator.Current).Map<SentModel>(sentItem);
            }
        });

    public static readonly BindableProperty SentModelProperty = BindableProperty.Create(
        nameof(SentModel), typeof(SentModel), typeof(SentInfoComponent), null);

    /// <summary>
    /// The command and its parameter are only stored here; nothing in this class executes them.
    /// </summary>
    public static readonly BindableProperty MoreCommandProperty = BindableProperty.Create(
        nameof(MoreCommand), typeof(ICommand), typeof(SentInfoComponent), null);

    public static readonly BindableProperty MoreCommandParameterProperty = BindableProperty.Create(
        nameof(MoreCommandParameter), typeof(object), typeof(SentInfoComponent), null);

    public static readonly BindableProperty IsSentSelectedProperty = BindableProperty.Create(
        propertyName: nameof(IsSentSelected),
        returnType: typeof(bool),
        declaringType: typeof(SentInfoComponent),
        defaultValue: null);

    public SentInfoComponent()
    {
        InitializeComponent();
    }
}
