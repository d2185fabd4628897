/*
 * Field selector for workers, keyed by a long id and shown by name, with picking done by
 * SelectWorkerOverlayPage through the inherited overlay logic. GetData resolves an id by querying
 * the worker list with isAll set. AddOverlayPageParameter adds WorkerType to the values sent to
 * the overlay. The type filter therefore reaches the picker but not the id lookup.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;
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
    public class FieldSelectWorkerByIdComp : FieldSelectWithOverlayPageComp<SelectWorkerOverlayPage, WorkerVModel, long>
    {
        [Inject]
        BaseDataService BaseDataService { get; set; }

        /// <summary>
        /// 服务人员类型
        /// </summary>
        [Parameter]
        public int WorkerType { get; set; }

        public FieldSelectWorkerByIdComp()
        {
            OnGetText = (worker) => worker?.name ?? string.Empty;

            // A null worker yields 0, which GetData treats as no selection.
            OnGetValue = (worker) => worker?.id ?? 0;

            OnGetData = GetData;
        }

        private async Task<WorkerVModel> GetData(long id)
        {
            // An id of 0 returns null without a service call.
            if (id == 0)
            {
                return null;
            }
            // Sends the id with isAll true and no WorkerType, so resolving a stored id does not
            // filter by type. It returns the first match or null.
            return (await BaseDataService.WorkerList(new BaseDataForWorkerRequest() { id = id, isAll = true })).FirstOrDefault();
        }

        protected override void AddOverlayPageParameter(Dictionary<string, object> parameters)
        {
            // The indexer overwrites any existing WorkerType entry instead of throwing on a
            // duplicate key.
            parameters[nameof(SelectWorkerOverlayPage.WorkerType)] = WorkerType;
        }
    }
}
