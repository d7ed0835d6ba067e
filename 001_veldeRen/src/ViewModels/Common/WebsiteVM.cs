/*
 * Supplies a web view source from one of three navigation parameters, checked in this order: a
 * URL, an async function that yields a URL, or the name of an HTML resource. In the two URL cases,
 * Initialize keeps the parameters, creates RetryCommand bound to the matching loader, and runs
 * that loader once right away. Each loader hands the execution wrapper an action that sets Source
 * and clears NoInternetAccess, plus a no-network callback that sets NoInternetAccess. The HTML
 * case loads embedded resource text once, with no retry or network handling.
 */
using veldeRen.Classes;
using Components.MAUI.Localization;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain;
using veldeRen.Extensions;
using veldeRen.Resources.Localization;
using Microsoft.Maui.Controls;
using Prism.Navigation;
using File = veldeRen.Classes.File;

namespace veldeRen.ViewModels.Common;

public class WebsiteVM : VeldeRenBindableBase
{
    private readonly IManifestResourceProvider _manifestResourceProvider;
    private readonly IExecutionWrapper _executionWrapper;
    private object _source;
    private bool _noInternetAccess;
    private ApplicationCommand _retryCommand;

    public WebsiteVM(IManifestResourceProvider manifestResourceProvider, IExecutionWrapper executionWrapper)
    {
        _manifestResourceProvider = manifestResourceProvider;
        _executionWrapper = executionWrapper;
    }

    /// <summary>
    /// The parameters are kept so that each retry reads the URL or the function from the same set.
    /// </summary>
    public INavigationParameters Parameters { get; set; }
    /// <summary>
    /// Declared with new, this hides the base type's Source member, so code that refers to a
    /// WebsiteVM reaches this one. It is typed as object because it can hold either a URL string or
    /// an HtmlWebViewSource.
    /// </summary>
    public new object Source
    {
        get => _source;
        set => SetProperty(ref _source, value);
    }

    public bool NoInternetAccess
    {
        get => _noInternetAccess;
        set => SetProperty(ref _noInternetAccess, value);
    }

    /// <summary>
    /// This stays null unless a URL or URL-function parameter was present.
    /// </summary>
    public ApplicationCommand RetryCommand
    {
        get => _retryCommand;
        set => SetProperty(ref _retryCommand, value);
    }

    public override void Initialize([NotNull] INavigationParameters parameters)
    {
        // Null parameters skip every branch, leaving Source and RetryCommand null.
        if(parameters != null)
        {
            Parameters = parameters;

            // If several keys are present, Url wins over UrlAsyncFunction, which wins over Html.
            if (parameters.ContainsKey(Constants.CommonConstants.Url))
            {
                RetryCommand = new ApplicationCommand(TryLoadUrl);
                // The wrapper call inside TryLoadUrl is not awaited, so Initialize can reach
                // base.Initialize before Source is set.
                TryLoadUrl();
            }
            else if(parameters.ContainsKey(Constants.CommonConstants.UrlAsyncFunction))
            {
                RetryCommand = new ApplicationCommand(TryExecuteFunctionToLoadUrl);
                TryExecuteFunctionToLoadUrl();
            }
            else if (parameters.ContainsKey(Constants.CommonConstants.Html))
            {
                // The parameter value is appended directly to the HTML folder path, with no
                // separator added here.
                Source = new HtmlWebViewSource { Html = _manifestResourceProvider.GetResource(File.Html.GetPath() + parameters.GetValue<string>(Constants.CommonConstants.Html)) };
            }
        }

        base.Initialize(parameters);
    }

    private void TryLoadUrl()
    {
        _executionWrapper.ExecuteWithNetworkRequiredAsync(() =>
        {
            Source = Parameters.GetValue<string>(Constants.CommonConstants.Url);
            NoInternetAccess = false;
            return Task.CompletedTask;
        }, noNetworkAction: () =>
        {
            NoInternetAccess = true;
        });
    }

    private void TryExecuteFunctionToLoadUrl()
    {
        _executionWrapper.ExecuteWithNetworkRequiredAsync(async () =>
        {
            // The function is fetched and invoked on every attempt, so each retry asks for a fresh
            // URL.
            Source = await Parameters.GetValue<Func<Task<string>>>(Constants.CommonConstants.UrlAsyncFunction)();
            NoInternetAccess = false;
        }, noNetworkAction: () =>
        {
            NoInternetAccess = true;
        });
    }
}
