/*
 * Paged query parameters for purchase goods lists, filtered by product number, category, supplier,
 * warehouse and store.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase
{
    public class PurchaseGoodsListRequest : BasePageRequest
    {
        /// <summary>
        /// 货品编号
        /// </summary>
        public string productNo { get; set; }

        /// <summary>
        /// 货品分类编号
        /// </summary>
        public long categoryId { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public long supplierId { get; set; }

        /// <summary>
        /// 仓库编号
        /// </summary>
        public long warehouseId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public long storeId { get; set; }

        /// <summary>
        /// Resets the product number to an empty string and every id filter to 0, then calls
        /// base.Init for the inherited fields.
        /// </summary>
        public override void Init()
        {
            productNo = string.Empty;
            categoryId = 0;
            supplierId = 0;
            warehouseId = 0;
            storeId = 0;
            base.Init();
        }
    }
}
