using veldeRen.Events.Popups.LanguageConfirmation;
using Prism.Events;
using Prism.Ioc;
using veldeRen.Classes.Base;

namespace veldeRen.Popups;

/// <summary>
/// Represents a popup for confirming language selection in the veldeRen application.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public partial class LanguageConfirmationPopup : VeldeRenPopup
{
    private readonly IEventAggregator _eventAggregator;

    /// <summary>
    /// Subscription token for the cancel language confirmation event.
    /// </summary>
    private SubscriptionToken? _languageConfirmationCloseEventToken;

    /// <summary>
    /// Initializes a new instance of the <see cref="LanguageConfirmationPopup"/> class.
    /// </summary>
    public LanguageConfirmationPopup()
    {
        InitializeComponent();

        // The parameterless constructor takes no injected services, so the aggregator is pulled
        // from the Prism container instead.
        _eventAggregator = ContainerLocator.Current.Resolve<IEventAggregator>();
    }

    /// <summary>
    /// Occurs when the language confirmation is cancelled.
    /// </summary>
    public event EventHandler? CancelRequested;

    /// <summary>
    /// Subscribes to the cancel language confirmation event when the popup appears.
    /// </summary>
    protected override void OnAppearing()
    {
        // The handler raises CancelRequested with a null sender, so listeners cannot use the
        // sender to tell which popup was cancelled.
        _languageConfirmationCloseEventToken =
            _eventAggregator.GetEvent<LanguageConfirmationCancelEvent>()
                        .Subscribe(() => CancelRequested?.Invoke(null, EventArgs.Empty));

        base.OnAppearing();
    }

    /// <summary>
    /// Unsubscribes from the cancel language confirmation event when the popup disappears.
    /// </summary>
    protected override void OnDisappearing()
    {
        // Pairs with the subscription made in OnAppearing, so a popup that has disappeared no
        // longer raises CancelRequested. If OnAppearing runs twice without this in between, the
        // first token is overwritten and that subscription is never removed.
        _eventAggregator.GetEvent<LanguageConfirmationCancelEvent>()
                        .Unsubscribe(_languageConfirmationCloseEventToken);

        base.OnDisappearing();
    }
}
