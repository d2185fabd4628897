/*
 * Warehouse selector built on SelectOverlayPage. It sets the title and placeholder, routes keyword
 * searches to BaseDataService, formats items as number and name, and matches the selection by id.
 * Rendering is left to the base class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage
{
    /// <summary>
    /// 仓库选择
    /// </summary>
    public class SelectWarehouseOverlayPage : SelectOverlayPage<WarehouseVModel>
    {
        #region 服务注册

        [Inject]
        private BaseDataService BaseDataService { get; set; }

        #endregion

        #region 构造方法

        /// <summary>
        /// Hooks are set here so they exist before parameters are assigned or the lifecycle runs.
        /// </summary>
        public SelectWarehouseOverlayPage()
        {
            this.Title = "仓库";
            this.Placeholder = "请输入仓库编号、名称";
            this.OnQueryData = QueryData;
            this.OnGetDisplayText = GetDisplayText;
            // Equality rests on id alone, so items reloaded by a new search still match a
            // previously selected instance.
            this.IsEquals = (x, y) => x?.id == y?.id;
        }

        #endregion

        #region 方法

        /// <summary>
        /// 获取显示文本
        /// </summary>
        /// <param name="warehouse"></param>
        /// <returns></returns>
        private string GetDisplayText(WarehouseVModel warehouse)
        {
            // For example, no "W1" and name "East" give "W1-East".
            return warehouse.no + "-" + warehouse.name;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="keyword">关键词</param>
        /// <returns></returns>
        private async Task<List<WarehouseVModel>> QueryData(string keyword)
        {
            // IsAllData switches between AllWarehouseList and WarehouseList; both receive only the
            // keyword.
            var dataList = IsAllData
                ? await BaseDataService.AllWarehouseList(new BaseDataRequest { keyword = keyword })
                : await BaseDataService.WarehouseList(new BaseDataRequest { keyword = keyword });
            return dataList;
        }

        #endregion

    }

}
