/*
 * Builds a grouped CollectionView whose groups come from the view model's AccountGroups, with
 * group headers and rows built by LoadAccountGroupHeader and LoadAccountItem. FindResource
 * supplies its bottom margin, looking in page resources before application resources.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Application.Common.Models;
using veldeRen.Application.Common.Statics.VeldeRenCRPTransfer;
using veldeRen.Classes.Base;
using veldeRen.Interface.Base;
using veldeRen.Model.Navigation;
using veldeRen.Model.Shared;
using veldeRen.Statics;
using veldeRen.Statics.VeldeRenCRPTransfer;
using veldeRen.ViewModels.Account;
using veldeRen.ViewModels.Base;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace veldeRen.Views.Account;


[ExcludeFromCodeCoverage]
public partial class BillingAccountList : VeldeRenPage
{
    private object LoadAccountGroupsView()
    {
        var accountGroupsView = new CollectionView
        {
            IsGrouped = true,
        };
        // The binding resolves by property name against the page's BindingContext. With IsGrouped
        // set, each element of AccountGroups must itself be a collection of items.
        accountGroupsView.SetBinding(ItemsView.ItemsSourceProperty, nameof(BillingAccountListVM.AccountGroups));
        accountGroupsView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
        accountGroupsView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
        // The key must resolve to a Thickness, because unboxing null or another type throws.
        accountGroupsView.Margin = (Thickness)FindResource("StandardBottomMargin");
        accountGroupsView.GroupHeaderTemplate = new DataTemplate(LoadAccountGroupHeader);
        accountGroupsView.ItemTemplate = new DataTemplate(LoadAccountItem);
        return accountGroupsView;
    }

    private object FindResource(string key)
    {
        // Page resources take precedence over application-wide ones with the same key.
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;

        var application = Microsoft.Maui.Controls.Application.Current;
        if (application != null && application.Resources.TryGetValue(key, out value))
            return value;

        // Null means neither dictionary defines the key.
        return null;
    }
}
