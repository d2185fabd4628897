/*
 * Employee selector built on SelectOverlayPage. Keyword searches go to a single BaseDataService
 * endpoint together with the WorkerType parameter and the IsAllData flag. Items display as number
 * and name, and the selection matches by id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage
{
    /// <summary>
    /// 员工选择
    /// </summary>
    public class SelectWorkerOverlayPage : SelectOverlayPage<WorkerVModel>
    {
        #region 服务注册

        [Inject]
        private BaseDataService BaseDataService { get; set; }

        #endregion

        #region Parameter

        /// <summary>
        /// 员工类型
        /// </summary>
        [Parameter]
        public int WorkerType { get; set; } = 0;

        #endregion

        #region 构造方法

        public SelectWorkerOverlayPage()
        {
            this.Title = "员工";
            this.Placeholder = "请输入员工编号、名称";
            this.OnQueryData = QueryData;
            this.OnGetDisplayText = GetDisplayText;
            // Id-only equality; null items or null ids compare equal.
            this.IsEquals = (x, y) => x?.id == y?.id;
        }

        #endregion

        #region 方法

        /// <summary>
        /// 获取显示文本
        /// </summary>
        /// <param name="worker"></param>
        /// <returns></returns>
        private string GetDisplayText(WorkerVModel worker)
        {
            // For example, no "E07" and name "Clerk" show as "E07-Clerk".
            return worker.no + "-" + worker.name;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="keyword">关键词</param>
        /// <returns></returns>
        private async Task<List<WorkerVModel>?> QueryData(string keyword)
        {
            // Unlike the store, supplier and warehouse selectors, there is only one endpoint here.
            // IsAllData travels as isAll inside the request instead of choosing a method, and the
            // returned list may be null.
            return await BaseDataService.WorkerList(new BaseDataForWorkerRequest
            {
                keyword = keyword,
                workerType = WorkerType,
                isAll=this.IsAllData,
            });
        }

        #endregion

    }

}
