/*
 * Forwards count-ticket (盘点单) queries to InventoryCheckApi and builds the submit payload from
 * three inputs: an apply record, a ticket header and loosely typed product rows.
 * InventoryCheckSubmit calls BuildRequest, which first calls BuildRequestDetails, so the
 * empty-detail guard runs before the header is built. Each row dictionary is copied key by key
 * into an InventoryCheckDetailVModel, stamped with the ids and numbers from the apply record and
 * the ticket. The header takes the operator number from BusinessConsts.LoginUser, so a logged-in
 * worker must be present at submit time. Deletion is guarded against tickets whose status is 1.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory
{
    public class InventoryCheckService : BaseService
    {
        /// <summary>
        /// The injected API; each public method ends in one awaited call on it.
        /// </summary>
        readonly InventoryCheckApi _api;

        public InventoryCheckService(InventoryCheckApi api)
        {
            _api = api;
        }

        /// <summary>
        /// 盘点单列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<PageData<Dictionary<string, object>>> InventoryCheckLists(InventoryListRequest data)
        {
            return await _api.InventoryCheckLists(data);
        }

        /// <summary>
        /// 盘点商品列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<PageData<Dictionary<string, object>>> InventoryGoodsLists(InventoryProductRequest data)
        {
            return await _api.InventoryGoodsLists(data);
        }

        /// <summary>
        /// 批次商品查询
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<PageData<ProductBatchStockVModel>> GetBatchProductList(BatchProductQueryRequest data)
        {
            return await _api.GetBatchProductList(data);
        }

        /// <summary>
        /// 新增提交,更新提交
        /// </summary>
        /// <param name="apply"></param>
        /// <param name="check"></param>
        /// <param name="details"></param>
        /// <returns></returns>
        public async Task<BaseTicketVModel> InventoryCheckSubmit(InventoryCheckApplyExtendVModel apply, InventoryCheckVModel check, List<Dictionary<string, object>> details)
        {
            // One path serves both new and updated tickets. check.id and each row's "id" value are
            // carried into the request, so the API receives whatever ids the caller's models hold.
            InventoryCheckSubmitRequest request = BuildRequest(apply, check, details);
            return await _api.InventoryCheckSubmit(request);
        }

        /// <summary>
        /// 构建提交请求模型
        /// </summary>
        /// <param name="apply"></param>
        /// <param name="check"></param>
        /// <param name="details"></param>
        /// <returns></returns>
        private InventoryCheckSubmitRequest BuildRequest(InventoryCheckApplyExtendVModel apply, InventoryCheckVModel check, List<Dictionary<string, object>> details)
        {
            // Built before the header, so an empty or missing details list reaches the guard in
            // BuildRequestDetails first.
            List<InventoryCheckDetailVModel> requestDetails = BuildRequestDetails(apply, check, details);
            // invId is always 0 and sourceSign is a fixed literal. checkId comes from the apply
            // record and ticketId from the ticket; every detail row repeats these same two values.
            // setMan requires BusinessConsts.LoginUser.Worker to be populated.
            return new InventoryCheckSubmitRequest
            {
                checkId = apply.id,
                invId = 0,
                ticketId = check.id,
                sourceSign = "selvitia_android",
                setMan = BusinessConsts.LoginUser.Worker.no,
                description = check.description,
                detailList = requestDetails
            };
        }

        /// <summary>
        /// 构建商品盘点单明细
        /// </summary>
        /// <param name="apply"></param>
        /// <param name="check"></param>
        /// <param name="details"></param>
        /// <returns></returns>
        private List<InventoryCheckDetailVModel> BuildRequestDetails(InventoryCheckApplyExtendVModel apply, InventoryCheckVModel check, List<Dictionary<string, object>> details)
        {
            // details must hold at least one row before any mapping happens.
            ThrowMsgExIF(details.IsNullOrEmpty(), "请添加盘点商品");
            // Produces one detail model per input dictionary, kept in the same order as details.
            List<InventoryCheckDetailVModel> list = [];
            foreach (Dictionary<string, object> d in details)
            {
                // Keys are read with GetValueOrDefault, so a missing key yields null, and ToLong,
                // ToStr, ToDecimal or ToInt decides what that null becomes. The header fields
                // (checkId/checkNo, ticketId/ticketNo, storeId/storeNo) come from apply and check,
                // not from the row, so every row carries identical values for them. Example: the
                // row {productId: 42, checkQuantity: 7} maps to productId 42 and checkQuantity 7,
                // and each remaining row field is the conversion of null.
                list.Add(new InventoryCheckDetailVModel
                {
                    id = d.GetValueOrDefault("id").ToLong(),
                    sourceSign = "selvitia_android",
                    checkId = apply.id,
                    checkNo = apply.no,
                    ticketId = check.id,
                    ticketNo = check.no,
                    storeId = apply.storeId,
                    storeNo = apply.storeNo,
                    warehouseId = d.GetValueOrDefault("warehouseId").ToLong(),
                    warehouseNo = d.GetValueOrDefault("warehouseNo").ToStr(),
                    productId = d.GetValueOrDefault("productId").ToLong(),
                    productNo = d.GetValueOrDefault("productNo").ToStr(),
                    subNo = d.GetValueOrDefault("subNo").ToStr(),
                    productName = d.GetValueOrDefault("productName").ToStr(),
                    specId = d.GetValueOrDefault("specId").ToLong(),
                    specName = d.GetValueOrDefault("specName").ToStr(),
                    unitId = d.GetValueOrDefault("unitId").ToLong(),
                    unitName = d.GetValueOrDefault("unitName").ToStr(),
                    qty = d.GetValueOrDefault("qty").ToDecimal(),
                    checkQuantity = d.GetValueOrDefault("checkQuantity").ToDecimal(),
                    stockQuantity = d.GetValueOrDefault("stockQuantity").ToDecimal(),
                    description = d.GetValueOrDefault("description").ToStr(),
                    batchNo = d.GetValueOrDefault("batchNo").ToStr(),
                    batchEnabled = d.GetValueOrDefault("batchEnabled").ToInt(),
                    ext1 = d.GetValueOrDefault("ext1").ToStr(),
                    ext2 = d.GetValueOrDefault("ext2").ToStr(),
                    ext3 = d.GetValueOrDefault("ext3").ToStr()
                });
            }
            return list;
        }

        /// <summary>
        /// 获取盘点单具体信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<InventoryCheckFullTicketVModel> InventoryCheckDetail(long id)
        {
            // id goes to the API without a range check.
            return await _api.InventoryCheckDetail(id);
        }

        /// <summary>
        /// 删除盘点单
        /// </summary>
        /// <param name="checkTicket"></param>
        /// <returns></returns>
        public async Task InventoryCheckDelete(InventoryCheckVModel checkTicket)
        {
            // Only status 1 is blocked here; a ticket with any other status goes on to deletion by
            // its id.
            ThrowMsgExIF(checkTicket.status == 1, "已审核的单不能删除");

            await _api.InventoryCheckDelete(checkTicket.id);
        }
    }
}
