/*
 * Extends the stock-check application with lists of product categories, brands and suppliers. All
 * other fields are inherited from InventoryCheckApplyVModel.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory
{
    /// <summary>
    /// The three lists are null until assigned.
    /// </summary>
    public class InventoryCheckApplyExtendVModel : InventoryCheckApplyVModel
    {
        /// <summary>
        /// 商品分类集合
        /// </summary>
        public List<ProductCategoryVModel> categorys { get; set; }
        /// <summary>
        /// 商品品牌集合
        /// </summary>
        public List<ProductBrandVModel> brands { get; set; }
        /// <summary>
        /// 供应商集合
        /// </summary>
        public List<SupplierVModel> suppliers { get; set; }
    }
}
