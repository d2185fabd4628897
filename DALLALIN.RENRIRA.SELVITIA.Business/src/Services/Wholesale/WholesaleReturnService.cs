/*
 * Wholesale-return service that forwards list, full-get, audit and delete calls to the injected
 * WholesaleReturnApi. On submission it maps each product row to a return detail row and marks the
 * ticket's source before sending header and details together. Unlike purchase submission, no
 * fields of the ticket or rows are checked here.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale
{
    /// <summary>
    /// 批发退货服务
    /// </summary>
    public class WholesaleReturnService : BaseService
    {
        /// <summary>
        /// The injected API is the only state; every public method goes through it.
        /// </summary>
        private readonly WholesaleReturnApi _api;
        public WholesaleReturnService(WholesaleReturnApi api)
        {
            _api = api;
        }

        public async Task<PageData<Dictionary<string, object>>> WholesaleReturnList(WholesaleReturnQueryRequest request)
        {
            // Returns the API's page of dictionary rows unchanged.
            return await _api.WholesaleReturnList(request);
        }

        public async Task<WholesaleReturnFullVModel> WholesaleReturnFullGet(long id)
        {
            return await _api.WholesaleReturnFullGet(id);
        }

        /// <summary>
        /// 创建批发退货单
        /// </summary>
        public async Task<BaseTicketVModel> WholesaleReturnSubmit(WholesaleReturnVModel ticket, List<WholesaleTicketProductVModel> products)
        {
            // Conversion comes first; a null products list makes LINQ Select throw before the
            // ticket is touched.
            var details = ConvertToWholesaleReturnDetail(products);
            ticket.sourceSign = "selvitia_android";
            return await _api.WholesaleReturnSubmit(ticket, details);
        }

        /// <summary>
        /// WholesaleTicketProductVModel转换为WholesaleReturnDetailVModel
        /// </summary>
        private List<WholesaleReturnDetailVModel> ConvertToWholesaleReturnDetail(List<WholesaleTicketProductVModel> products)
        {
            // Maps products one to one, keeping their order.
            return products.Select(o => ConvertToWholesaleReturnDetail(o)).ToList();
        }

        /// <summary>
        /// WholesaleTicketProductVModel转换为WholesaleReturnDetailVModel
        /// </summary>
        private WholesaleReturnDetailVModel ConvertToWholesaleReturnDetail(WholesaleTicketProductVModel product)
        {
            // refDetailId becomes sellDetailId, and quantity and giftQuantity become
            // returnQuantity and returnGiftQuantity. When basePrice is zero, discount keeps the
            // product's own value, which avoids dividing by zero. Otherwise it is price over
            // basePrice as a percentage: price 8 and basePrice 10 give 0.8 × 100 = 80.
            // discountAmount is baseAmount − amount, for example 100 − 80 = 20.
            return new WholesaleReturnDetailVModel()
            {
                sellDetailId = product.refDetailId,
                specId = product.specId,
                qty = product.qty,
                returnQuantity = product.quantity,
                returnGiftQuantity = product.giftQuantity,
                productId = product.productId,
                unitId = product.unitId,
                unitName = product.unitName,
                amount = product.amount,
                price = product.price,
                productName = product.productName,
                productNo = product.productNo,
                subNo = product.subNo,
                specName = product.specName,
                productType = product.productType,
                batchEnabled = product.batchStockFlag,
                basePrice = product.basePrice,
                baseAmount = product.baseAmount,
                discount = product.basePrice == Decimal.Zero ? product.discount : MathUtil.Divide4Fix(product.price, product.basePrice, Decimal.One) * new Decimal(100),
                saleTax = product.saleTax,
                //任选字段
                batchNo = product.batchNo,
                discountAmount = product.baseAmount - product.amount,
                expiryTime = product.expiryTime,
                productionDate = product.productionDate,
                validDays = product.validDays
            };
        }

        /// <summary>
        /// Awaits the API's audit for this id and returns nothing.
        /// </summary>
        public async Task WholesaleReturnAudit(long id)
        {
            await _api.WholesaleReturnAudit(id);
        }

        /// <summary>
        /// Awaits the API's delete for this id and returns nothing.
        /// </summary>
        public async Task WholesaleReturnDelete(long id)
        {
            await _api.WholesaleReturnDelete(id);
        }
    }
}
