/*
 * Queries price adjustment tickets, and the lines of one ticket, as paged results. Both methods
 * build an anonymous request object scoped to the current store and post it under an action name.
 * They return the pending task without awaiting it.
 */
using Flurl;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidBusiness.Apis
{
    public class AdjustPriceApi : BaseApi
    {
        public Task<BasePagerResponseData<AdjustPriceTicketResponse>> TicketList(
            string ticketNo, string setMan, int status, int pageNumber, int pageSize, string startTime, string endTime)
        {
            // Anonymous member names become the request field names, so startTime and endTime are
            // sent as beginDate and endDate; tenantId always comes from the current store id.
            var requestModel = new
            {
                tenantId = BusinessConsts.StoreId,
                ticketNo,
                beginDate = startTime,
                endDate = endTime,
                pageNumber,
                pageSize,
                setMan,
                status,
            };
            return Post<BasePagerResponseData<AdjustPriceTicketResponse>>("product.adjustPrice.list", requestModel);
        }
        public Task<BasePagerResponseData<AdjustPriceTicketDetailResponse>> TicketDetailList(string ticketId, int pageNumber, int pageSize)
        {
            // Paging applies to the detail lines of the single ticket given by ticketId.
            var requestModel = new
            {
                tenantId = BusinessConsts.StoreId,
                pageNumber,
                pageSize,
                ticketId
            };
            return Post<BasePagerResponseData<AdjustPriceTicketDetailResponse>>("product.adjustPrice.detail", requestModel);
        }
    }
}
