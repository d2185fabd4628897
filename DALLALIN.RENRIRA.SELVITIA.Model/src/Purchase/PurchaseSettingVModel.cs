
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    /// <summary>
    /// Purchase settings. The Can* properties are true unless the switches they depend on are
    /// exactly "1".
    /// </summary>
    public class PurchaseSettingVModel
    {
        /// <summary>
        /// 采购:禁止修改单据数量
        /// </summary>
        public string noModifyQuantity { get; set; }
        /// <summary>
        /// 采购:禁止修改单据单价
        /// </summary>
        public string noModifyPrice { get; set; }
        /// <summary>
        /// A plain int with no range check.
        /// </summary>
        public int orderValidDay { get; set; }
        public int orderPayDay { get; set; }


        /// <summary>
        /// 需参考订单:收货
        /// </summary>
        public string receiptRefeOrder { get; set; }

        /// <summary>
        /// 收货:禁止修改单据
        /// </summary>
        public bool CanModifyReceiptItem => receiptRefeOrder != "1";

        /// <summary>
        /// 收货:禁止修改单据　-数量
        /// 营销设置:收货:收货数量不可低于订单
        /// </summary>
        public string receiptRefeOrder_noModifyQuantity { get; set; }
        /// <summary>
        /// 收货:禁止修改单据　-数量
        /// </summary>
        public bool CanModifyReceiptQuantity
        {
            // Quantity can change unless both receiptRefeOrder and
            // receiptRefeOrder_noModifyQuantity are "1".
            get
            {
                //禁止修改单据数量(收货)
                if (receiptRefeOrder != "1") return true;
                // Only the quantity switch decides the result here, because the first check has
                // already failed.
                if (receiptRefeOrder == "1" && receiptRefeOrder_noModifyQuantity != "1") return true;
                // Reached only when both switches are "1".
                return false;
            }
        }

        /// <summary>
        /// 收货:禁止修改单据　-价格
        /// 营销设置:收货:收货价格不可高于订单
        /// </summary>
        public string receiptRefeOrder_noModifyPrice { get; set; }
        /// <summary>
        /// 收货:禁止修改单据价格
        /// </summary>
        public bool CanModifyReceiptPrice
        {
            // Price can change unless both receiptRefeOrder and receiptRefeOrder_noModifyPrice are
            // "1".
            get
            {
                //禁止修改单据价格(收货)
                if (receiptRefeOrder != "1") return true;
                // Only the price switch decides the result here.
                if (receiptRefeOrder == "1" && receiptRefeOrder_noModifyPrice != "1") return true;
                // Reached only when both switches are "1".
                return false;
            }
        }
        /// <summary>
        /// An off/on string switch; nothing in this class reads it.
        /// </summary>
        public string orderRefeOneTime { get; set; }

        /// <summary>
        /// 采购开单设置-订货：采购：同商品订货提示：收货单已开单
        /// </summary>
        public string sameProductInOrderTip { get; set; }

        /// <summary>
        /// 零采购价商品提示等级：1.不提示 2.仅提示 3. 禁止
        /// </summary>
        public string purPriceIsZero { get; set; }

        /// <summary>
        /// 采购开单设置-采购收货单：单据同商品处理：1.不考虑、2：合并、3：更新均价
        /// </summary>
        public string sameProductInTicket { get; set; }
        /// <summary>
        /// 采购开单设置-收货：自动更新采购价
        /// </summary>
        public string autoUpdatePurPrice { get; set; }
        /// <summary>
        /// 采购开单设置-收货：自动更新往来单位
        /// </summary>
        public string autoUpdateMasterSupplier { get; set; }

        /// <summary>
        /// 采购开单设置-收货：审核后弹出付款提示
        /// </summary>
        public string payTipAftReceiptAudit { get; set; }

        /// <summary>
        /// 需参考进货单:退货
        /// </summary>
        public string returnRefeReceipt { get; set; }

        /// <summary>
        /// 退货:禁止修改单据
        /// </summary>
        public bool CanModifyReturnItem => returnRefeReceipt != "1";

        /// <summary>
        /// 退货:禁止修改单据(退货数量)
        /// </summary>
        public string returnQuantity { get; set; }

        /// <summary>
        /// 退货:禁止修改单据数量
        /// </summary>
        public bool CanModifyReturnQuantity
        {
            // Return quantity can change unless both returnRefeReceipt and returnQuantity are "1".
            // Note that returnQuantity here is a string switch, not a count.
            get
            {
                //禁止修改单据数量(退货)
                if (returnRefeReceipt != "1") return true;
                // Only the returnQuantity switch decides the result here.
                if (returnRefeReceipt == "1" && returnQuantity != "1") return true;
                // Reached only when both switches are "1".
                return false;

            }


        }
        /// <summary>
        /// 退货:禁止修改单据价格
        /// </summary>
        public string returnPrice { get; set; }

        /// <summary>
        /// 退货:禁止修改单据价格
        /// </summary>
        public bool CanModifyReturnPrice
        {
            // Return price can change unless both returnRefeReceipt and returnPrice are "1".
            get
            {
                //禁止修改单据价格(退货)
                if (returnRefeReceipt != "1") return true;
                // Only the returnPrice switch decides the result here.
                if (returnRefeReceipt == "1" && returnPrice != "1") return true;
                // Reached only when both switches are "1".
                return false;

            }


        }

        /// <summary>
        /// 采购开单：订货：弹出生产日期
        /// </summary>
        public string productionDateTip { get; set; }

        /// <summary>
        /// A string switch; nothing in this class reads it.
        /// </summary>
        public string purchasePriceTip { get; set; }

        /// <summary>
        /// 订货：只显示我购买的商品
        /// </summary>
        public string purchaseProduct {  get; set; }
        /// <summary>
        /// 订货：商品明细显示上次采购员
        /// </summary>
        public string purchaseUserForProduct {  get; set; }
        /// <summary>
        /// 订货：往来单位显示上次采购员
        /// </summary>
        public string purchaseUserForSupplier { get; set; }

        /// <summary>
        /// 订货：采购设置：不同规格型号同一商品不可以单据添加
        /// </summary>
        public string purchaseSpecSame { get; set; }



    }
}
