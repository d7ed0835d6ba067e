/*
 * Runs a short swipe-through introduction of three localized info items, with one step indicator
 * per item. CurrentIndex is the single source of position. Every change to it goes through
 * SelectedItemChanged, which derives the Previous and Skip visibility, the continue label and the
 * active step. Items must be built before steps, because steps are indexed by item position. Next
 * and Skip both end the tour through SkipCommand, which picks the exit from the current
 * application flow. While the page is shown, the back button steps to the previous item.
 */
using Components.MAUI.Localization;

using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Extensions;
using veldeRen.Classes.Base;
using veldeRen.Customs;
using veldeRen.Domain.Enums.Common;
using veldeRen.Model.Common;
using veldeRen.Model.Common.AppInfo;
using veldeRen.Navigation.Interfaces;
using veldeRen.Resources.Localization;
using veldeRen.Services.Interfaces;

using Prism.Navigation;

using System;
using System.Collections.ObjectModel;
using System.Reflection.Metadata;

namespace veldeRen.ViewModels.Common
{
    public class AppInfoVM : VeldeRenBindableBase
    {
        private readonly IPageBehaviorService _pageBehaviorService;

        private readonly ObservableCollection<AppInfoItem> _appInfoItems = new ObservableCollection<AppInfoItem>();
        public ObservableCollection<AppInfoItem> AppInfoItems
        {
            get => _appInfoItems;
            init => SetProperty(ref _appInfoItems, value);
        }

        private readonly ObservableCollection<AppInfoStep> _appInfoSteps = new ObservableCollection<AppInfoStep>();
        public ObservableCollection<AppInfoStep> AppInfoSteps
        {
            get => _appInfoSteps;
            init => SetProperty(ref _appInfoSteps, value);
        }

        private bool _skipButtonVisible = true;
        public bool SkipButtonVisible
        {
            get => _skipButtonVisible;
            set => SetProperty(ref _skipButtonVisible, value);
        }

        private string _continueButtonText;
        public string ContinueButtonText
        {
            get => _continueButtonText;
            set => SetProperty(ref _continueButtonText, value);
        }

        private bool _previousButtonVisible;
        public bool PreviousButtonVisible
        {
            get => _previousButtonVisible;
            set => SetProperty(ref _previousButtonVisible, value);
        }

        /// <summary>
        /// A value of -1 is replaced by the current index, so the position stays the same but
        /// SelectedItemChanged still refreshes buttons and steps. Any other value is stored
        /// unchecked, so callers must keep it within 0 to AppInfoItems.Count - 1.
        /// </summary>
        private int _currentIndex = 0;
        public int CurrentIndex
        {
            get => _currentIndex;
            set
            {
                if (value == -1) value = _currentIndex;
                SetProperty(ref _currentIndex, value);
                SelectedItemChanged();
            }
        }


        public ApplicationCommand SkipCommand { get; }
        public ApplicationCommand NextInfoCommand { get; }
        public ApplicationCommand PreviousInfoCommand { get; }

        public AppInfoVM(IETollNavigationService navigationService, ICurrentApplicationFlowService currentApplicationFlowService, IPageBehaviorService pageBehaviorService) : base()
        {
            _pageBehaviorService = pageBehaviorService;

            // Jumps to the last item first, so the buttons show the end state, then leaves.
            // Outside the START flow it moves on to RegulationsAndSecurity; in START it goes back
            // to the previous page.
            SkipCommand = new ApplicationCommand(async () =>
            {
                CurrentIndex = AppInfoItems.Count - 1;
                if (currentApplicationFlowService.Get() != ApplicationFlow.START)
                {
                    await navigationService.NavigateAsync("RegulationsAndSecurity");
                    return;
                }

                await navigationService.GoBackAsync();
            });

            // On the last item Next acts as Skip. With three items, index 2 runs SkipCommand
            // instead of moving to index 3.
            NextInfoCommand = new ApplicationCommand(() =>
            {
                if (_currentIndex == AppInfoItems.Count - 1)
                {
                    SkipCommand.Execute();
                    return;
                }

                CurrentIndex = CurrentIndex + 1;
            });

            // Has no lower bound of its own. The back action set in OnNavigatedTo calls it only
            // while PreviousButtonVisible is true, which excludes index 0.
            PreviousInfoCommand = new ApplicationCommand(() =>
            {
                CurrentIndex = CurrentIndex - 1;
            });

            BuildAppInfoData();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // On the first item this action does nothing. OnNavigatedFrom removes it, so it
            // applies only while this page is shown.
            _pageBehaviorService.InsertPageCustomBackButtonAction(() =>
            {
                if (PreviousButtonVisible) PreviousInfoCommand.Execute();
            });
            // Refreshes the button and step state for the current index each time the page is
            // entered.
            SelectedItemChanged();

            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            _pageBehaviorService.RemovePageCustomBackButtonAction();
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Steps must come after items, because BuildAppInfoSteps creates one step per item and
        /// SelectedItemChanged indexes AppInfoSteps by item position.
        /// </summary>
        private void BuildAppInfoData()
        {
            BuildAppInfoItems();
            BuildAppInfoSteps();
            SelectedItemChanged();
        }

        private void BuildAppInfoItems()
        {
            AppInfoItems.Add(new AppInfoItem() { Description = Localization.RideRealizationAppInfoDescription, Title = Localization.RideRealizationAppInfoTitle, ImgSource = "map", IsChecked = true });
            AppInfoItems.Add(new AppInfoItem() { Description = Localization.MultipleRideAddAppInfoDescription, Title = Localization.MultipleRideAddAppInfoTitle, ImgSource = "map_drive" });
            AppInfoItems.Add(new AppInfoItem() { Description = Localization.RideRealizationAssistAppInfoDescription, Title = Localization.RideRealizationAssistAppInfoTitle, ImgSource = "navigation" });
        }

        private void BuildAppInfoSteps()
        {
            AppInfoSteps.Clear();
            foreach (var _ in AppInfoItems)
            {
                AppInfoStep appInfoStep = new AppInfoStep();
                // This initial Active value from IsChecked is overwritten right after, when
                // BuildAppInfoData calls SelectedItemChanged and marks only index 0.
                if (_.IsChecked) appInfoStep.Active = true;
                AppInfoSteps.Add(appInfoStep);
            }
        }

        /// <summary>
        /// Derives all navigation UI from _currentIndex. With three items at index 2, Previous is
        /// shown, Skip is hidden, the button reads Continue and only step 2 is active. At index 0,
        /// Previous is hidden and the button reads Next.
        /// </summary>
        private void SelectedItemChanged()
        {
            PreviousButtonVisible = _currentIndex != 0;
            SkipButtonVisible = _currentIndex != AppInfoItems.Count - 1;
            ContinueButtonText = SkipButtonVisible ? Localization.Next : Localization.Continue;
            for (int i = 0; i < AppInfoItems.Count; i++)
            {
                AppInfoSteps[i].Active = i == _currentIndex;
            }
        }
    }
}
