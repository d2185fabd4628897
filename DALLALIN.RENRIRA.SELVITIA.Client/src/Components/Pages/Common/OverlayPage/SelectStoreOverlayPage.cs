/*
 * Store selector built on SelectOverlayPage. It fills the base's title, placeholder, query,
 * display-text and equality hooks, and it answers keyword searches from BaseDataService.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage
{
    /// <summary>
    /// 门店选择
    /// </summary>
    public class SelectStoreOverlayPage : SelectOverlayPage<StoreVModel>
    {
        #region 服务注册

        [Inject]
        private BaseDataService BaseDataService { get; set; }

        #endregion

        #region 构造方法

        /// <summary>
        /// The hooks are assigned in the constructor so they are in place before the base
        /// component's lifecycle runs.
        /// </summary>
        public SelectStoreOverlayPage()
        {
            this.Title = "门店";
            this.Placeholder = "请输入门店编号、名称";
            this.OnQueryData = QueryData;
            this.OnGetDisplayText = GetDisplayText;
            // Items match by id. Null items, or items with null ids, compare equal.
            this.IsEquals = (x, y) => x?.id == y?.id;
        }

        #endregion

        #region 方法

        /// <summary>
        /// 获取显示文本
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private string GetDisplayText(StoreVModel item)
        {
            // For example, code "S01" and name "Main" display as "S01-Main".
            return item.code + "-" + item.name;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="keyword">关键词</param>
        /// <returns></returns>
        private async Task<List<StoreVModel>> QueryData(string keyword)
        {
            // IsAllData picks the endpoint: AllStoreList when it is set, StoreList otherwise. Both
            // receive the same keyword request.
            var dataList = IsAllData
                ? await BaseDataService.AllStoreList(new Model.ViewModels.Api.BaseData.BaseDataRequest { keyword = keyword })
                : await BaseDataService.StoreList(new Model.ViewModels.Api.BaseData.BaseDataRequest { keyword = keyword });
            return dataList;
        }

        #endregion

    }


}
