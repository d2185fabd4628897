/*
 * Single-select overlay for customer routes within one area. Each search sends the keyword
 * together with AreaId to BaseDataService.CustomerRouteList; items match by id and are shown by
 * name only.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;

public class SelectCustomerRouteOverlayPage : Comps.SelectOverlay.SelectOverlayPage<CustomerRouteVModel>
{
    [Inject]
    BaseDataService BaseDataService { get; set; }

    /// <summary>
    /// 区域Id
    /// </summary>
    [Parameter]
    public long AreaId { get; set; }

    public SelectCustomerRouteOverlayPage()
    {
        Title = "客户线路";
        Placeholder = "请输入客户线路编号、名称";
        OnQueryData = QueryData;
        OnGetDisplayText= GetDisplayText;
        IsEquals = (x,y) => x?.id == y?.id;
    }

    private string GetDisplayText(CustomerRouteVModel item)
    {
        // Falls back to an empty string when name is null, unlike the other pickers here, which
        // concatenate code and name.
        return item.name ?? "";
    }

    private async Task<List<CustomerRouteVModel>> QueryData(string keyword)
    {
        // AreaId is read on every query.
        return await BaseDataService.CustomerRouteList(new BaseDataForCustomerRouteRequest
        {
            keyword = keyword,
            areaId = AreaId,
        });
    }
}
