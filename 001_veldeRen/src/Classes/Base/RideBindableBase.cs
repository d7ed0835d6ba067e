/*
 * Base view model for ride screens. It builds a command that opens the messages page behind a
 * loader; the start and end ride commands are left to derived classes.
 */
using veldeRen.Application.Contracts;
using veldeRen.Customs;
using veldeRen.Domain.Enums.Common;
using veldeRen.Navigation.Interfaces;

namespace veldeRen.Classes.Base
{
    public class RideBindableBase : VeldeRenBindableBase
    {

        public RideBindableBase(
            IETollNavigationService veldeRenNavigationService,
            ITimeConsumingOperationService timeConsumingOperationService)
            : base()
        {
            // The navigation and loader services are captured by this closure rather than kept in
            // fields.
            GoToMessagesCommand = new ApplicationCommand(async () =>
            {
                // The loader is shown while the messages page is being opened.
                await timeConsumingOperationService.PerformWithLoader(async () =>
                {
                    await veldeRenNavigationService.NavigateAsync(PageNames.Messages);
                });
            });
        }

        public ApplicationCommand GoToMessagesCommand { get; }
        /// <summary>
        /// Stays null here until a subclass assigns it through the protected setter.
        /// </summary>
        public ApplicationCommand StartRideCommand { get; protected set; }
        public ApplicationCommand EndRideCommand { get; protected set; }
    }
}
