/*
 * Single-select overlay for customer levels. The constructor wires a keyword search against
 * BaseDataService.CustomerLevelList, a "code-name" display text and equality by id, and leaves
 * list styling and rendering to the base picker.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using System;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;

public class SelectCustomerLevelOverlayPage : Comps.SelectOverlay.SelectOverlayPage<CustomerLevelVModel>
{
    [Inject]
    BaseDataService BaseDataService { get; set; }

    public SelectCustomerLevelOverlayPage()
    {
        Title = "客户等级";
        Placeholder = "请输入客户等级编号、名称";
        OnQueryData = QueryData;
        OnGetDisplayText = GetDisplayText;
        IsEquals=(x,y) => x?.id == y?.id;
    }

    private string GetDisplayText(Model.ViewModels.BaseData.CustomerLevelVModel item)
    {
        // Null parts concatenate as empty text, so code 01 with a null name shows 01-.
        return item.code + "-" + item.name;
    }

    private async Task<List<CustomerLevelVModel>> QueryData(string keyword)
    {
        return await BaseDataService.CustomerLevelList(new BaseDataRequest { keyword = keyword });
    }
}
