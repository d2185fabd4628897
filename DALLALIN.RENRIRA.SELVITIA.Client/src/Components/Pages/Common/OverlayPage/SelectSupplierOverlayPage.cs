/*
 * Supplier selector built on SelectOverlayPage. It supplies the title, placeholder, keyword query,
 * display text and id-based equality, styles the list as a radio list, and wraps the base content
 * in a deep-selector div. Searches go to BaseDataService, and IsAllData chooses between the full
 * supplier list and the regular one.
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
    /// 供应商选择
    /// </summary>
    public class SelectSupplierOverlayPage : SelectOverlayPage<SupplierVModel>
    {
        #region 服务注册

        [Inject]
        private BaseDataService BaseDataService { get; set; }

        #endregion

        #region 构造方法

        /// <summary>
        /// The three class strings style the list, each item and the active item.
        /// </summary>
        public SelectSupplierOverlayPage()
        {
            this.Title = "供应商";
            this.Placeholder = "请输入供应商编号、名称";
            this.OnQueryData = QueryData;
            this.OnGetDisplayText = GetDisplayText;
            // Matches by id, so a fresh instance of the same supplier from a new search still
            // shows as selected. Nulls compare equal.
            this.IsEquals = (x, y) => x?.id == y?.id;
            this.ListClass = "m-radio-list supplier-list";
            this.ListItemClass = "m-radio-list__item supplier-list__item";
            this.ListItemActiveClass = "m-radio-list__item--active";
        }

        #endregion

        #region 事件

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <returns></returns>
        protected override async Task OnInitializedAsync()
        {
            // Only delegates to base initialization; no supplier state is prepared here.
            await base.OnInitializedAsync();
        }

        #endregion

        #region 方法

        /// <summary>
        /// 获取显示文本
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private string GetDisplayText(SupplierVModel item)
        {
            // Uses no rather than code: for example, no "001" and name "North" show as
            // "001-North".
            return item.no + "-" + item.name;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="keyword">关键词</param>
        /// <returns></returns>
        private async Task<List<SupplierVModel>> QueryData(string keyword)
        {
            // Calls AllSupplierList when IsAllData is set and SupplierList otherwise, with the
            // same keyword request for both.
            var dataList = IsAllData
                ? await BaseDataService.AllSupplierList(new BaseDataRequest { keyword = keyword })
                : await BaseDataService.SupplierList(new BaseDataRequest { keyword = keyword });
            return dataList;
        }

        #endregion

        /// <summary>
        /// Puts the base Content inside a deep-selector div.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "deep-selector");
            __builder.AddContent(2, Content);
            __builder.CloseElement();
        }

    }


}
