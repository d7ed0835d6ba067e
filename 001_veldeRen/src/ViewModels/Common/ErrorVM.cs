/*
 * Runs a full-page error screen whose text, icons, button visibility and button action all come
 * from navigation parameters, read once in InitializeAsync. Depending on the error type, the main
 * button does one of three things: it retries the call held by the execution wrapper, it retries
 * and then returns to the covered page when online, or it sits beside a button that opens the
 * support page. A caller-supplied delegate replaces any of these actions. Open popups are closed
 * before the page fills itself, and leaving the page unsets the execution wrapper's shared data.
 */
using ExternalConnector.NetworkCheck;
using veldeRen.Application.Constants;
using veldeRen.Application.Contracts.Wrappers;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums;
using veldeRen.Navigation.Interfaces;
using Prism.Common;
using Prism.Navigation;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace veldeRen.ViewModels.Common
{
    /// <summary>
    /// The primary constructor parameters are copied into the private fields below. The command
    /// lambdas built in InitializeAsync capture those fields.
    /// </summary>
    public class ErrorVM(IETollNavigationService veldeRenNavigationService, IExecutionWrapper executionWrapper, IETollPopupNavigationService popupNavigation,
        INetworkAccessService networkAccessService, INavigationStackService navigationStackService) : VeldeRenBindableBase
    {
        #region - Constructors -

        #endregion

        #region - Private property members -

        private IETollNavigationService _veldeRenNavigationService = veldeRenNavigationService;
        private IExecutionWrapper _executionWrapper = executionWrapper;
        private IETollPopupNavigationService _popupNavigation = popupNavigation;
        private INetworkAccessService _networkAccessService = networkAccessService;
        private INavigationStackService _navigationStackService = navigationStackService;

        #endregion

        #region - Private fields -

        /// <summary>
        /// Both the back and main buttons start visible. The support button starts hidden and only
        /// the ProceduresAndVerifications case turns it on.
        /// </summary>
        private bool _backButtonVisible = true;
        private bool _buttonVisible = true;
        private bool _veldeRenSupportButtonVisible;
        private string _title;
        private string _description;
        private string _buttonText;
        private Func<Task> _buttonFunc;
        private ApplicationCommand _buttonCommand;
        private ApplicationCommand _veldeRenSupportButtonCommand;
        private string _icon;
        private string _darkThemeIcon;

        #endregion

        #region - Public properties-

        public bool BackButtonVisible
        {
            get => _backButtonVisible;
            set => SetProperty(ref _backButtonVisible, value);
        }

        public bool ButtonVisible
        {
            get => _buttonVisible;
            set => SetProperty(ref _buttonVisible, value);
        }

        public bool VeldeRenSupportButtonVisible
        {
            get => _veldeRenSupportButtonVisible;
            set => SetProperty(ref _veldeRenSupportButtonVisible, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public string ButtonText
        {
            get => _buttonText;
            set
            {
                SetProperty(ref _buttonText, value);
                // Visibility follows the text: null or empty hides the button, so "" gives false
                // and "Retry" gives true. A ButtonVisible parameter, applied later in
                // InitializeAsync, can still override this.
                ButtonVisible = !string.IsNullOrEmpty(value);
            }
        }
        public Func<Task> ButtonFunc
        {
            get => _buttonFunc;
            set => SetProperty(ref _buttonFunc, value);
        }
        /// <summary>
        /// This is a plain auto-property, so setting it raises no change notification for bindings.
        /// </summary>
        public ErrorType ErrorType { get; set; }
        public string Icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }

        public string DarkThemeIcon
        {
            get => _darkThemeIcon;
            set => SetProperty(ref _darkThemeIcon, value);
        }

        public ApplicationCommand ButtonCommand
        {
            get => _buttonCommand;
            set => SetProperty(ref _buttonCommand, value);
        }

        public ApplicationCommand VeldeRenSupportButtonCommand
        {
            get => _veldeRenSupportButtonCommand;
            set => SetProperty(ref _veldeRenSupportButtonCommand, value);
        }

        #endregion

        #region - Actions -

        #endregion

        #region - Events -

        #endregion

        #region - Implementations -

        /// <inheritdoc />
        public override async Task InitializeAsync([NotNull] INavigationParameters parameters)
        {
            // Closes every open popup before any property is set, so none stays layered over the
            // error page.
            await _popupNavigation.PopAllAsync(true);

            // Each key is applied only when present. An absent key leaves the field at its
            // default, such as true for BackButtonVisible.
            if (parameters.ContainsKey("BackButtonVisible"))
            {
                BackButtonVisible = parameters.GetValue<bool>("BackButtonVisible");
            }

            if (parameters.ContainsKey("Title"))
            {
                Title = parameters.GetValue<string>("Title");
            }

            if (parameters.ContainsKey("Description"))
            {
                Description = parameters.GetValue<string>("Description");
            }

            if (parameters.ContainsKey("ButtonText"))
            {
                ButtonText = parameters.GetValue<string>("ButtonText");
            }

            if (parameters.ContainsKey("ErrorType"))
            {
                // Only these types attach a command (the server-error and offline pages retry the
                // failed call too). Any other value leaves ButtonCommand and the support button unset.
                switch (parameters.GetValue<ErrorType>("ErrorType"))
                {
                    case ErrorType.RetryExecution:
                        {
                            // Retries the failed call and stays on this page whatever the outcome.
                            ButtonCommand = new ApplicationCommand(async () => await _executionWrapper.RetryExecutionAsync());
                            break;
                        }
                    case ErrorType.Server:
                    case ErrorType.GreyError:
                        {
                            // When the retried call succeeds online (offline its result is a success too) and
                            // leaves this page on top, the page goes back to the page it covered.
                            ButtonCommand = new ApplicationCommand(async () =>
                            {
                                // The checks short-circuit in order: the network is queried only
                                // after a successful retry. The page test is null-safe, so with no
                                // current page the comparison is false and no back navigation
                                // happens.
                                if ((await _executionWrapper.RetryExecutionAsync()).IsSuccess && await _networkAccessService.IsNetworkAvailableAsync()
                                    && _navigationStackService.GetCurrentPage()?.BindingContext == this)
                                {
                                    await _veldeRenNavigationService.GoBackAsync();
                                }
                            });
                            break;
                        }
                    case ErrorType.ProceduresAndVerifications:
                        {
                            // Only this case shows the support button, which opens the
                            // SupportVeldeRen page. The main button still retries.
                            VeldeRenSupportButtonCommand = new ApplicationCommand(async () => await _veldeRenNavigationService.NavigateAsync("SupportVeldeRen"));
                            VeldeRenSupportButtonVisible = true;
                            ButtonCommand = new ApplicationCommand(async () => await _executionWrapper.RetryExecutionAsync());
                            break;
                        }
                }
            }

            // This is read after ErrorType, so a non-null delegate replaces any retry command
            // built above. For example, ErrorType Server plus a ButtonFunc gives a button that
            // runs only the delegate. A null delegate keeps the earlier command.
            if (parameters.ContainsKey("ButtonFunc"))
            {
                ButtonFunc = parameters.GetValue<Func<Task>>("ButtonFunc");
                if (ButtonFunc != null)
                {
                    // The lambda reads the ButtonFunc property when the command runs, not when it
                    // is built, so a later assignment changes what the button does.
                    ButtonCommand = new ApplicationCommand(async () => await ButtonFunc.Invoke());
                }
            }

            if (parameters.ContainsKey("Icon"))
            {
                Icon = parameters.GetValue<string>("Icon");
            }

            if (parameters.ContainsKey("DarkThemeIcon"))
            {
                DarkThemeIcon = parameters.GetValue<string>("DarkThemeIcon");
            }

            // This is applied last, so it wins over the value derived from ButtonText. For
            // example, ButtonText "Retry" with ButtonVisible false hides the button.
            if (parameters.ContainsKey("ButtonVisible"))
            {
                ButtonVisible = parameters.GetValue<bool>("ButtonVisible");
            }

            // The base initialization runs only after every property above has been set from the
            // parameters.
            await base.InitializeAsync(parameters);
        }

        /// <inheritdoc />
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Runs each time the page is navigated away from, before the base handler.
            ExecutionWrapperData.Unset();
            base.OnNavigatedFrom(parameters);
        }



        #endregion

    }
}
