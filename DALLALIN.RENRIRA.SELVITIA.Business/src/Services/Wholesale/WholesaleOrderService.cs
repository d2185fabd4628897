/*
 * Forwards wholesale order settings, product and order queries, detail, audit, delete and stop
 * calls to WholesaleOrderApi. On submit, it turns the product lines chosen by the user into order
 * detail lines. Submit also tags the ticket with a fixed source sign before sending it with the
 * converted details. Order lists come back as pages of dictionaries rather than typed models.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale
{
    /// <summary>
    /// 批发订单业务服务
    /// </summary>
    public class WholesaleOrderService : BaseService
    {
        private readonly WholesaleOrderApi _api;
        public WholesaleOrderService(WholesaleOrderApi api)
        {
            _api = api;
        }

        public async Task<WholesaleSettingVModel> WholesaleSetting()
        {
            return await _api.WholesaleSetting();
        }

        public async Task<PageData<WholesaleTicketProductVModel>> WholesaleProductList(WholesaleProductListRequest request)
        {
            return await _api.WholesaleProductList(request);
        }

        /// <summary>
        /// Rows are untyped string-keyed dictionaries, so callers read fields by key; the reference
        /// list below has the same shape.
        /// </summary>
        public async Task<PageData<Dictionary<string, object>>> WholesaleOrderList(WholesaleOrderQueryRequest request)
        {
            return await _api.WholesaleOrderList(request);
        }

        public async Task<PageData<Dictionary<string, object>>> WholesaleOrderListReference(WholesaleOrderRefQueryRequest request)
        {
            return await _api.WholesaleOrderListReference(request);
        }

        /// <summary>
        /// 批发订单详情
        /// </summary>
        /// <param name="id">订单id</param>
        /// <returns></returns>
        public async Task<WholesaleOrderFullVModel> WholesaleOrderFullGet(long id)
        {
            return await _api.WholesaleOrderFullGet(id);
        }
        /// <summary>
        /// 批发订单提交
        /// </summary>
        /// <param name="ticket"></param>
        /// <param name="products"></param>
        /// <returns></returns>
        public async Task<BaseTicketVModel?> WholesaleOrderSubmit(WholesaleOrderVModel ticket, List<WholesaleTicketProductVModel> products)
        {
            var details = ConvertToWholesaleOrderDetail(products);
            // Every submitted ticket gets this source sign, which overwrites any value the caller
            // set.
            ticket.sourceSign = "selvitia_android";
            return await _api.WholesaleOrderSubmit(ticket, details);
        }
        private List<WholesaleOrderDetailVModel> ConvertToWholesaleOrderDetail(List<WholesaleTicketProductVModel> products)
        {
            // Lines map one-to-one and keep their input order, so an empty product list gives an
            // empty detail list.
            return products.Select(o => ConvertToWholesaleOrderDetail(o)).ToList();
        }
        private WholesaleOrderDetailVModel ConvertToWholesaleOrderDetail(WholesaleTicketProductVModel product)
        {
            // Fields copy across by name except batchEnabled, which takes batchStockFlag, and
            // discount. When basePrice is nonzero, discount is recomputed as price over basePrice
            // times 100: price 8 and basePrice 10 give 0.8, so 80. When basePrice is 0, the
            // product's own discount is kept, which avoids dividing by zero.
            return new WholesaleOrderDetailVModel
            {
                specId = product.specId,
                quantity = product.quantity,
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
                discount = product.basePrice == 0 ? product.discount : MathUtil.Divide4Fix(product.price, product.basePrice, 1) * 100,
                giftQuantity = product.giftQuantity,
                qty = product.qty,
                saleTax = product.saleTax
            };
        }

        /// <summary>
        /// Audit, delete and stop each pass only the order id to the API and return no result.
        /// </summary>
        public async Task WholesaleOrderAudit(long id)
        {
            await _api.WholesaleOrderAudit(id);
        }

        public async Task WholesaleOrderDelete(long id)
        {
            await _api.WholesaleOrderDelete(id);
        }

        public async Task WholesaleOrderStop(long id)
        {
            await _api.WholesaleOrderStop(id);
        }
    }
}
