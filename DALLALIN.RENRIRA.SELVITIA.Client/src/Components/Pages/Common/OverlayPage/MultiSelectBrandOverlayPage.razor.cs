/*
 * Specialises the generic multi-select overlay for product brands. The constructor fills in the
 * title, search hint, fetch callback, "number-name" display text and id-based equality. The fetch
 * asks BaseDataService for either the full brand list or the normal one, depending on IsAllData.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using System;
namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;

public class MultiSelectBrandOverlayPage:MultiSelectOverlayPage<ProductBrandVModel>
{
    [Inject]
    BaseDataService BaseDataService { get; set; }

    /// <summary>
    /// 是否请求全部数据（停用的也可以查询到）
    /// </summary>
    [Parameter]
    public bool IsAllData { get; set; }

    public MultiSelectBrandOverlayPage():base()
    {
        Title = "品牌";
        Placeholder = "请输入品牌编号、名称";
        OnGetData = GetData;
        OnGetDisplayText = GetDisplayText;
        IsEquals= (x,y) => x?.id == y?.id;
    }

    private string GetDisplayText(ProductBrandVModel model)
    {
        return model.brandNo + "-" + model.name;
    }

    /// <summary>
    /// IsAllData is read on every search, including the first one run from OnInitializedAsync.
    /// Blazor sets parameters before initialisation, so a value passed by the parent is already in
    /// place.
    /// </summary>
    private async Task<List<ProductBrandVModel>> GetData(string keyword)
    {    
        if (IsAllData)
        {
            return await BaseDataService.AllBrandList(new BaseDataRequest { keyword = keyword });
        }

        return await BaseDataService.BrandList(new BaseDataRequest { keyword = keyword });
    }
}
