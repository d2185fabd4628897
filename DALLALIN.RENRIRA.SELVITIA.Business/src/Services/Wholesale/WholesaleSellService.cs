/*
 * Wholesale-sell service that forwards list, reference-list, full-get, audit and delete calls to
 * the injected WholesaleSellApi. On submission it maps each product row to a sell detail row,
 * marks the ticket's source and sends header and details together. The mapping matches the return
 * service's except for the field names and how the reference detail id is written.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Common;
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
    /// 批发销售服务
    /// </summary>
    public class WholesaleSellService : BaseService
    {
        /// <summary>
        /// The injected API is the only state; every public method goes through it.
        /// </summary>
        private readonly WholesaleSellApi _api;
        public WholesaleSellService(WholesaleSellApi api)
        {
            _api = api;
        }

        public async Task<PageData<Dictionary<string, object>>> WholesaleSellList(WholesaleSellQueryRequest request)
        {
            // Returns the API's page of dictionary rows unchanged.
            return await _api.WholesaleSellList(request);
        }

        public async Task<PageData<Dictionary<string, object>>> WholesaleSellListReference(WholesaleSellRefQueryRequest request)
        {
            // Same pass-through as WholesaleSellList, using the reference query request.
            return await _api.WholesaleSellListReference(request);
        }

        public async Task<WholesaleSellFullVModel> WholesaleSellFullGet(long id)
        {
            // Returns the API's full sell ticket for this id unchanged.
            return await _api.WholesaleSellFullGet(id);
        }

        /// <summary>
        /// 创建批发订单
        /// </summary>
        public async Task<BaseTicketVModel> WholesaleSellSubmit(WholesaleSellVModel ticket, List<WholesaleTicketProductVModel> products)
        {
            // Conversion comes first; a null products list makes LINQ Select throw before
            // sourceSign is set.
            var details = ConvertToWholesaleSellDetail(products);
            ticket.sourceSign = "selvitia_android";
            return await _api.WholesaleSellSubmit(ticket, details);
        }

        /// <summary>
        /// WholesaleTicketProductVModel转换为WholesaleSellDetailVModel
        /// </summary>
        private List<WholesaleSellDetailVModel> ConvertToWholesaleSellDetail(List<WholesaleTicketProductVModel> products)
        {
            // Maps products one to one, keeping their order.
            return products.Select(o => ConvertToWholesaleSellDetail(o)).ToList();
        }

        /// <summary>
        /// WholesaleTicketProductVModel转换为WholesaleSellDetailVModel
        /// </summary>
        private WholesaleSellDetailVModel ConvertToWholesaleSellDetail(WholesaleTicketProductVModel product)
        {
            // orderDetailId is a string. A refDetailId of 0 becomes an empty string; any other
            // value becomes its text, so 42 becomes "42". quantity and giftQuantity become
            // outQuantity and giftOutQuantity. discount keeps the product's value when basePrice
            // is zero; otherwise it is price / basePrice × 100, so 9 over 10 gives 90.
            // discountAmount is baseAmount − amount.
            return new WholesaleSellDetailVModel()
            {
                orderDetailId = product.refDetailId == 0 ? string.Empty : product.refDetailId.ToStr(),
                specId = product.specId,
                outQuantity = product.quantity,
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
                giftOutQuantity = product.giftQuantity,
                qty = product.qty,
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
        public async Task WholesaleSellAudit(long id)
        {
            await _api.WholesaleSellAudit(id);
        }

        /// <summary>
        /// Awaits the API's delete for this id and returns nothing.
        /// </summary>
        public async Task WholesaleSellDelete(long id)
        {
            await _api.WholesaleSellDelete(id);
        }
    }
}
