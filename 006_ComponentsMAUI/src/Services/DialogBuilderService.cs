using Components.MAUI.Interfaces;
using Components.MAUI.Services.Interfaces;

namespace Components.MAUI.Services;

/// <summary>Builds the platform dialog.</summary>
public class DialogBuilderService : IDialogBuilderService
{
    public IDialog Build() => new Platforms.Android.Components.Dialog();
}

/// <summary>Builds the platform loading indicator.</summary>
public class LoadingIndicatorBuilderService : ILoadingIndicatorBuilderService
{
    public ILoadingIndicator Build() => new Platforms.Android.Components.LoadingIndicator();
}

/// <summary>Builds the platform bottom sheet with the description and close button asked for.</summary>
public class BottomSheetBuilderService : IBottomSheetBuilderService
{
    private readonly Platforms.Android.Components.BottomSheet _bottomSheet = new();

    public IBottomSheet Build() => _bottomSheet;

    public IBottomSheetBuilderService WithCloseButton()
    {
        _bottomSheet.HasCloseButton = true;
        return this;
    }

    public IBottomSheetBuilderService WithDescription(string description)
    {
        _bottomSheet.Description = description;
        return this;
    }
}
