/*
 * Shows sent items grouped by key. The initial data arrives as a SentResult under the "SentList"
 * navigation parameter, and RefreshListCommand reloads it from the backend. Both paths go through
 * RefreshSentListItems, which replaces the bound collection. The other commands navigate to the
 * details page with the chosen model, or open the association page whose URL is read from app
 * configuration.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Core.Extensions;
using veldeRen.Application.Contracts;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Models.Backend.SENT;
using veldeRen.Helpers;
using veldeRen.Domain.Enums;
using veldeRen.Model.Sent;
using veldeRen.Navigation.Interfaces;
using Prism.Navigation;

namespace veldeRen.ViewModels.Sent;

public class ListVM : VeldeRenBindableBase
{
    public static string SentListNavigationParameter => "SentList";

    public static string NavigationId => "SentList";

    public ObservableCollection<SentListItemGroup> SentListItems
    {
        get => _sentListItems;
        set => SetProperty(ref _sentListItems, value);
    }

    /// <summary>
    /// Set once during initialization, from the status provider's flag or from whether the list has
    /// any groups.
    /// </summary>
    public bool SentActivated
    {
        get => _sentActivated;
        set => SetProperty(ref _sentActivated, value);
    }

    public bool IsListRefreshing
    {
        get => _isListRefreshing;
        set => SetProperty(ref _isListRefreshing, value);
    }

    /// <inheritdoc cref="ApplicationCommand"/>
    public ApplicationCommand RefreshListCommand { get; }

    /// <inheritdoc cref="ApplicationCommand"/>
    public ApplicationCommand<SentModel> ShowDetailsCommand { get; }

    /// <inheritdoc cref="ApplicationCommand"/>
    public ApplicationCommand AssignIdWithSentCommand { get; }

    public ListVM(
        IBackendCommunicationHelper backendCommunicationHelper,
        IETollNavigationService navigationService,
        IWebBrowserService webBrowserService,
        IAppSettingsService appSettingsService,
        IExecutionWrapper executionWrapper,
        IStatusProvider statusProvider)
    {
        _statusProvider = statusProvider;

        // The backend call runs inside the network-required wrapper, and IsListRefreshing is set
        // around it so the view can show a refresh indicator.
        RefreshListCommand = new ApplicationCommand(async () =>
        {
            IsListRefreshing = true;

            await executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
            {
                var result = await backendCommunicationHelper.GetSentAsync();

                RefreshSentListItems(result);
            });

            IsListRefreshing = false;
        });

        // Passes the tapped model to DetailsVM under the "SentDetails" key.
        ShowDetailsCommand = new ApplicationCommand<SentModel>(async (sentModel) =>
        {
            await navigationService.NavigateAsync(
                name: DetailsVM.NavigationId,
                parameters: NavigationParametersHelper.BuildParameters(
                    NavigationParametersHelper.ValueIs(
                        "SentDetails",
                        sentModel
                    )
                )
            );
        });

        // The URL is read from configuration each time the command runs.
        AssignIdWithSentCommand = new ApplicationCommand(async () =>
        {
            await webBrowserService.OpenPageAsync(
                url: appSettingsService.GetConfigValue("SENT_ID_ASSOCIATION_URL")
            );
        });
    }

    /// <summary>
    /// With null parameters, the list stays empty and SentActivated stays false. SentActivated is
    /// computed after the refresh so that the count reflects the passed data. Example: status
    /// reports false and two groups arrive, so SentActivated becomes true.
    /// </summary>
    public override async Task InitializeAsync(INavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);

        if (parameters == null) return;

        var sentResult = parameters.GetValue<SentResult>(SentListNavigationParameter);

        RefreshSentListItems(sentResult);

        SentActivated =
            (_statusProvider.GetStatus()?.SentActivated ?? false) ||
            SentListItems.Count > 0;
    }

    /// <summary>
    /// Each Data entry becomes one group built from its key and value; null Data yields an empty
    /// list.
    /// </summary>
    private void RefreshSentListItems(SentResult sentResult)
    {
        SentListItems = new ObservableCollection<SentListItemGroup>(
            sentResult.Data?
                .Select(item => new SentListItemGroup(item.Key, item.Value))
            ?? []
        );
    }

    private ObservableCollection<SentListItemGroup> _sentListItems = [];
    
    /// <summary>
    /// Read only in InitializeAsync to decide SentActivated.
    /// </summary>
    private readonly IStatusProvider _statusProvider;

    private bool _sentActivated;

    private bool _isListRefreshing;
    }
