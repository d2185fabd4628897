/*
 * Lists purchase receipts for the current store and pages through the lines of one receipt. Each
 * method builds an anonymous request and returns the inherited Post task without awaiting it.
 */
using System.Threading.Tasks;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidBusiness.Apis
{
    /// <summary>
    /// 进货单API
    /// </summary>
    public class PurchaseReceiptApi : BaseApi
    {
        /// <summary>
        /// 进货单列表
        /// </summary>
        public Task<BasePagerResponseData<PurchaseReceiptTicketResponse>> TicketList(string ticketNo, string setMan, int status,
            int pageNumber, int pageSize,string startTime,string endTime)
        {
            // Parameter names differ from the request properties: ticketNo goes out as no and
            // setMan as operatorby. The start and end times are passed through as strings without
            // parsing.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                no = ticketNo,
                startTime = startTime,
                endTime = endTime,
                pageNumber = pageNumber,
                pageSize = pageSize,
                operatorby = setMan,
                status = status
            };
            return this.Post<BasePagerResponseData<PurchaseReceiptTicketResponse>>("purchase.receive.list", param);
        }

        /// <summary>
        /// 进货单详情
        /// </summary>
        public Task<BasePagerResponseData<PurchaseReceiptTicketDetailResponse>> TicketDetailList(string ticketId, int pageNumber, int pageSize)
        {
            // The receipt id goes out as id, alongside caller-chosen paging.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                pageNumber = pageNumber,
                pageSize = pageSize,
                id = ticketId
            };
            return this.Post<BasePagerResponseData<PurchaseReceiptTicketDetailResponse>>("purchase.receive.detail", param);
        }
    }
}
