/*
 * Single-select overlay for wholesale customers. Searches go to
 * CustomerService.WholesaleCustomerList with the typed keyword, and items show as "code-name" and
 * match by id. The list reuses the radio-list styles plus customer-specific classes, and rendering
 * wraps the base content in a deep-selector div.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;

public class SelectCustomerOverlayPage : Comps.SelectOverlay.SelectOverlayPage<CustomerExtendVModel>
{
    [Inject]
    public CustomerService CustomerService { get; set; }

    public SelectCustomerOverlayPage()
    {
        Title = "批发客户";
        Placeholder = "请输入客户编号、名称";
        OnQueryData = QueryData;
        OnGetDisplayText= GetDisplayText;
        IsEquals = (x,y) => x?.id == y?.id;

        ListClass = "m-radio-list customer-list";
        ListItemClass = "m-radio-list__item customer-list__item";
        ListItemActiveClass = "m-radio-list__item--active";
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    private string GetDisplayText(CustomerExtendVModel item)
    {
        return item.code + "-" + item.name;
    }

    private async Task<List<CustomerExtendVModel>> QueryData(string keyword)
    {
        // Asks for pageSize 500 in a single request and returns just ret.list. No further pages
        // are fetched, so matches beyond what that one response holds never reach the picker.
        var ret = await CustomerService.WholesaleCustomerList(new CustomerQueryRequest { keyword = keyword, pageSize = 500 });
        
        return ret.list;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "deep-selector");
        __builder.AddContent(2, Content);
        __builder.CloseElement();
    }
}
