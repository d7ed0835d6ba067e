/*
 * Lets the user choose one of the environments offered by the provider. The list is copied into a
 * bindable collection once, at construction. Picking an entry stores it through the environment
 * set service and then navigates to StartupActions.
 */
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Providers;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Models.Common;
using veldeRen.Navigation.Interfaces;

using System.Collections.ObjectModel;

using Environment = veldeRen.Domain.Models.Common.Environment;

namespace veldeRen.ViewModels.Common
{
    public class EnvironmentSetVM : VeldeRenBindableBase
    {
        public ObservableCollection<Environment> Environments { get; init; }
        public ApplicationCommand<Environment> SetEnvironmentCommand { get; }


        public EnvironmentSetVM(IETollNavigationService veldeRenNavigationService, IAvailableEnvironmentsProvider availableEnvironmentsProvider, IEnvironmentSetService environmentSetService) : base()
        {
            Environments = new ObservableCollection<Environment>(availableEnvironmentsProvider.GetAvailableEnvironments());

            // Navigation starts only after SetEnvironment returns, so StartupActions runs with the
            // chosen environment already applied.
            SetEnvironmentCommand = new ApplicationCommand<Environment>(async environment =>
            {
                environmentSetService.SetEnvironment(environment);
                await veldeRenNavigationService.NavigateAsync("StartupActions");
            });
        }
    }
}
