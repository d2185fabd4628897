/*
 * Requests price-label tickets for the current store, the lines of one ticket, and a print-count
 * update for a set of tickets. Each method builds an anonymous object and returns the inherited
 * Post task unawaited, so any request failure surfaces where the caller awaits it.
 */
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness.Apis
{
    /// <summary>
    /// 商品打印标签API
    /// </summary>
    public class ProductPriceLabelApi : BaseApi
    {
        /// <summary>
        /// 商品价格标签
        /// </summary>
        public Task<BasePagerResponseData<ProductPriceLabelTicketResponse>> TicketList(int status, string startDate, string endDate, string keyword)
        {
            // Page 1 with a size of 200 is fixed, so only the first 200 matching tickets in the
            // date range can be returned.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                endTime = endDate,
                startTime = startDate,
                keyword = keyword,
                pageNumber = 1,
                pageSize = 200,
                status = status//0未打印 1已打印
            };
            return this.Post<BasePagerResponseData<ProductPriceLabelTicketResponse>>("product.price.label.list", param);
        }

        /// <summary>
        /// 商品价格标签详情
        /// </summary>
        public Task<BasePagerResponseData<ProductPriceLabelTicketDetailResponse>> TicketDetailList(string ticketId, int pageNumber, int pageSize)
        {
            // Unlike TicketList, paging comes from the caller, who must step pageNumber to read
            // every line of a large ticket.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                pageNumber = pageNumber,
                pageSize = pageSize,
                id = ticketId
            };
            return this.Post<BasePagerResponseData<ProductPriceLabelTicketDetailResponse>>("product.price.label.get", param);
        }

        /// <summary>
        ///  修改打印标签记录打印次数
        /// </summary>
        public Task UpdatePriceLabelNum(List<long> tickets)
        {
            // Only the ticket ids are sent here, with no storeId.
            var param = new { tickets = tickets};
            return Post("product.price.label.update", param);
        }
    }
}
