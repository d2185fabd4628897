/*
 * Field selector for workers keyed by worker number (a string) rather than id, shown by name.
 * Picking uses SelectWorkerOverlayPage through the inherited overlay logic. GetData resolves a
 * number by querying the worker list with isAll set. AddOverlayPageParameter adds WorkerType to
 * the values sent to the overlay, so the type filter reaches the picker but not the lookup by
 * number.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect
{
    public class FieldSelectWorkerByNoComp : FieldSelectWithOverlayPageComp<SelectWorkerOverlayPage, WorkerVModel, string>
    {
        [Inject]
        BaseDataService BaseDataService { get; set; }

        /// <summary>
        /// 服务人员类型
        /// </summary>
        [Parameter]
        public int WorkerType { get; set; }

        public FieldSelectWorkerByNoComp()
        {
            OnGetText = (worker) => worker?.name ?? string.Empty;

            // A null worker yields an empty string, which GetData treats as no selection.
            OnGetValue = (worker) => worker?.no ?? string.Empty;

            OnGetData = GetData;
        }

        private async Task<WorkerVModel> GetData(string no)
        {
            // A null or empty number returns null at once, so no query is made.
            if (no.IsNullOrEmpty())
            {
                return null;
            }
            // Filters by no with isAll true and no WorkerType, and returns the first match or
            // null.
            return (await BaseDataService.WorkerList(new BaseDataForWorkerRequest() { no = no, isAll = true })).FirstOrDefault();
        }

        /// <summary>
        /// Adds the worker type to the overlay parameters; the indexer overwrites any existing
        /// entry with that key.
        /// </summary>
        protected override void AddOverlayPageParameter(Dictionary<string, object> parameters)
        {
            parameters[nameof(SelectWorkerOverlayPage.WorkerType)] = WorkerType;
        }
    }
}
