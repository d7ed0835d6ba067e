using veldeRen.Classes.Base;
using veldeRen.ViewModels.Account;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace veldeRen.Views.Account;

/// <summary>
/// Displays the Account list screen, which shows all the currently registered accounts under the
/// profile of the logged in user. The user can narrow the list by applying filters. They can also
/// update acccount nickname and remove accounts from the filtered list.
/// </summary>
public partial class BillingAccountList : VeldeRenPage
{
    /// <summary>
    /// Builds the grouped list of accounts, with a header per account group and a row per account.
    /// </summary>
    private CollectionView CreateAccountGroupList(Func<object> createAccountItem)
    {
        // Scroll bars are hidden in both directions.
        var accountGroupList = new CollectionView
        {
            IsGrouped = true,
            VerticalScrollBarVisibility = ScrollBarVisibility.Never,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
            Margin = GetStandardBottomMargin(),
            GroupHeaderTemplate = CreateAccountGroupHeaderTemplate(),
            ItemTemplate = new DataTemplate(createAccountItem),
        };

        // Binds by path against the page's BindingContext, so the groups appear only once it is a
        // BillingAccountListVM.
        accountGroupList.SetBinding(ItemsView.ItemsSourceProperty, nameof(BillingAccountListVM.AccountGroups));

        return accountGroupList;
    }

    private Thickness GetStandardBottomMargin()
    {
        const string key = "StandardBottomMargin";

        // Page resources are checked first, so a page-level "StandardBottomMargin" overrides the
        // application-wide one; a resource under this key that is not a Thickness is passed over.
        if (Resources.TryGetValue(key, out var pageMargin) && pageMargin is Thickness pageThickness)
        {
            return pageThickness;
        }

        if (Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue(key, out var appMargin) == true && appMargin is Thickness appThickness)
        {
            return appThickness;
        }

        // With no usable resource at either level the list gets a zero margin on all sides rather
        // than failing.
        return default;
    }
}
