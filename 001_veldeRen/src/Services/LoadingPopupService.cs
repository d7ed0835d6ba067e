/*
 * Shows and hides one loading popup that is created once and reused. ShowLoaderAsync creates the
 * popup on first use and otherwise updates its text and image. It then records those values as the
 * initial ones and pushes the popup. The change and reset methods edit the popup's view model in
 * place, and ShowLastLoaderAsync reopens the popup with the recorded values. IsLoaderVisible stops
 * a second show while the loader is up.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Models;
using veldeRen.Navigation.Interfaces;
using veldeRen.Popups.Interfaces;
using veldeRen.Popups.Loading;
namespace veldeRen.Services;

public class LoadingPopupService : ILoadingPopupService
{
    public bool IsLoaderVisible { get; private set; }

    private readonly IETollPopupNavigationService _popupNavigation;
    private readonly ILoadingPopupCreator _loadingPopupCreator;

    /// <summary>
    /// Kept after the first show so later calls reuse the same popup and view model.
    /// </summary>
    private LoadingPopup _loadingPopup;
    /// <summary>
    /// Set by ShowLoaderAsync only. ResetPopupToInitial and ShowLastLoaderAsync restore these
    /// values, while ChangeLoadingPopup leaves them unchanged.
    /// </summary>
    private string _initialMessage;
    private string _initialImage;

    public LoadingPopupService(IETollPopupNavigationService popupNavigation, ILoadingPopupCreator loadingPopupCreator)
    {
        _popupNavigation = popupNavigation;
        _loadingPopupCreator = loadingPopupCreator;
    }

    public async Task ShowLoaderAsync(LoadingPopupModel loadingPopupModel)
    {
        // A show while the loader is visible is ignored, even with a different message;
        // ChangeLoadingPopup updates a visible loader.
        if (loadingPopupModel == null || IsLoaderVisible)
        {
            return;
        }

        if (_loadingPopup == null)
        {
            _loadingPopup = _loadingPopupCreator.Create(loadingPopupModel.Message, loadingPopupModel.Image);
        }
        else
        {
            // On reuse, a null or empty message or image leaves the earlier one in place, because
            // the change helpers skip such values.
            ChangeLoadingMessage(loadingPopupModel.Message);
            ChangeLoadingImage(loadingPopupModel.Image);
        }

        _initialMessage = loadingPopupModel.Message;
        _initialImage = loadingPopupModel.Image;

        await _popupNavigation.PushAsync(_loadingPopup);
        IsLoaderVisible = true;
    }

    public void ResetPopupToInitial()
    {
        ResetMessageToInitial();
        ResetImageToInitial();
    }

    public void ChangeLoadingPopup(LoadingPopupModel loadingPopupModel)
    {
        if (loadingPopupModel == null)
        {
            return;
        }

        ChangeLoadingMessage(loadingPopupModel.Message);
        ChangeLoadingImage(loadingPopupModel.Image);
    }

    public async Task HideLoaderAsync()
    {
        // Checks the stack so a popup closed elsewhere is not removed twice. IsLoaderVisible is
        // cleared either way, so a popup popped some other way can be shown again.
        if (_popupNavigation.PopupStack.Contains(_loadingPopup))
        {
            await _popupNavigation.RemovePopupAsync(_loadingPopup);
        }

        IsLoaderVisible = false;
    }

    public async Task ShowLastLoaderAsync()
    {
        // Before any show both values are null. A reused popup then keeps its content, and a first
        // creation receives nulls.
        await ShowLoaderAsync(new LoadingPopupModel
        {
            Message = _initialMessage,
            Image = _initialImage
        });
    }

    private void ResetMessageToInitial()
    {
        ChangeLoadingMessage(_initialMessage);
    }

    private void ResetImageToInitial()
    {
        ChangeLoadingImage(_initialImage);
    }

    private void ChangeLoadingMessage(string message)
    {
        // Null or empty messages are ignored. Nothing changes if the popup does not exist yet or
        // its binding context is not a LoadingPopupVM.
        if (!string.IsNullOrEmpty(message))
        {
            var loadingPopupVM = _loadingPopup?.BindingContext as LoadingPopupVM;
            if (loadingPopupVM is not null)
            {
                loadingPopupVM.LoadingText = message;
            }
        }
    }

    private void ChangeLoadingImage(string image)
    {
        if (!string.IsNullOrEmpty(image))
        {
            var loadingPopupVM = _loadingPopup?.BindingContext as LoadingPopupVM;
            if (loadingPopupVM is not null)
            {
                loadingPopupVM.LoadingImage = image;
            }
        }
    }
}
