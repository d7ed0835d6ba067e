/*
 * Shows, swaps, resets and hides a loading popup described by a model. It exposes whether the
 * popup is visible and can show the last one again.
 */
using veldeRen.Application.Models;

namespace veldeRen.Application.Contracts;

public interface ILoadingPopupService
{
    bool IsLoaderVisible { get; }

    Task ShowLoaderAsync(LoadingPopupModel loadingPopupModel);
    void ResetPopupToInitial();
    void ChangeLoadingPopup(LoadingPopupModel loadingPopupModel);

    Task HideLoaderAsync();
    Task ShowLastLoaderAsync();
}
