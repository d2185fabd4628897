
/*
 * Holds wholesale billing switches, mostly as strings where "1" means on. The computed Can
 * properties combine a "must reference a source ticket" flag with a specific ban flag. Each one
 * returns true unless the reference flag is "1" and its ban flag is also "1". Any other value,
 * null included, counts as off.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    public class WholesaleSettingVModel
    {

        /// <summary>
        /// 订单往来单位无法满足时禁止提交
        /// </summary>
        public string wholesaleTipsWhenProductSame { get; set; }
        /// <summary>
        /// This is a string flag like the others; nothing in this type reads it.
        /// </summary>
        public string banSaveWhenZeroPriceExists { get; set; }

        /// <summary>
        /// 显示往来单位信息：批发重点设置
        /// </summary>
        public string showCustomerInfo { get; set; }
        public string customerPeople { get; set; }
        public string customerPeopleTel { get; set; }
        /// <summary>
        /// 指定客户下单
        /// </summary>
        public string orderInDesignatedInstitution { get; set; }

        /// <summary>
        /// 批发设置：价格警告1-商品最低价
        /// </summary>
        public string priceTips { get; set; }

        /// <summary>
        /// These are separate flags from priceTips; none is derived from another here.
        /// </summary>
        public string priceTipsForOrder { get; set; }
        public string priceTipsForSell { get; set; }

        /// <summary>
        /// 批发设置：选择业务员
        /// </summary>
        public string wholesaleSelectWorkerProduct { get; set; }

        /// <summary>
        /// 是否选择业务员
        /// </summary>
        public bool RequiredSaleman => wholesaleSelectWorkerProduct == "1";
        /// <summary>
        /// These day counts default to 0 when unset; the same names appear on
        /// PurchaseSettingVModel.
        /// </summary>
        public int orderValidDay { get; set; }
        public int orderPayDay { get; set; }


        /// <summary>
        /// 需参考订单:销售
        /// </summary>
        public string salesRefeOrder { get; set; }

        /// <summary>
        /// 销售:多机模式下禁止修改单据数量
        /// </summary>
        public bool CanModifySellItem => salesRefeOrder != "1";


        /// <summary>
        /// 营销设置:销售:销售数量不可低于订单
        /// </summary>
        public string banModifyQuantity { get; set; }
        /// <summary>
        /// 销售:禁止修改单据数量
        /// </summary>
        public bool CanModifySellQuantity
        {
            // Trace: salesRefeOrder null gives true; "1" with banModifyQuantity "0" gives true;
            // "1" with "1" gives false.
            get
            {
                //禁止修改单据数量(销售)
                if (salesRefeOrder != "1") return true;
                // The first test is already guaranteed by the line above, so only
                // banModifyQuantity decides here.
                if (salesRefeOrder == "1" && banModifyQuantity != "1") return true;
                // This is reached only when both flags equal "1".
                return false;
            }
        }

        /// <summary>
        /// 营销设置:销售:销售价格不可低于订单
        /// </summary>
        public string banModifyPrice { get; set; }

        /// <summary>
        /// 销售:禁止修改单据价格
        /// </summary>
        public bool CanModifySellPrice
        {
            // This uses the same rule as CanModifySellQuantity, but with banModifyPrice as the ban
            // flag.
            get
            {
                //禁止修改单据价格(销售)
                if (salesRefeOrder != "1") return true;
                // salesRefeOrder is already "1" here, so banModifyPrice alone decides.
                if (salesRefeOrder == "1" && banModifyPrice != "1") return true;
                return false;
            }
        }
        //机模式下禁止修改单据仓库
        public string banModifyWharehouse { get; set; }

        /// <summary>
        /// The same flag name also appears on PurchaseSettingVModel.
        /// </summary>
        public string orderRefeOneTime { get; set; }
        /// <summary>
        /// 需参考订单:退货
        /// </summary>
        public string returnRefeOrder { get; set; }

        /// <summary>
        /// 退货:禁止修改单据
        /// </summary>
        public bool CanModifyReturnItem => returnRefeOrder != "1";

        /// <summary>
        /// 营销设置:退货:退货价格不可高于销售发货时的价格
        /// </summary>
        public string returnRefePrice { get; set; }
        /// <summary>
        /// Returns false only when returnRefeOrder and returnRefePrice both equal "1"; otherwise it
        /// returns true.
        /// </summary>
        public bool CanModifyReturnPrice // 禁止修改单据价格(退货)
        {
            get
            {
                // Without a required source order, return prices stay editable whatever
                // returnRefePrice holds.
                if (returnRefeOrder != "1") return true;
                if (returnRefeOrder == "1" && returnRefePrice != "1") return true;
                return false;
            }
        }

        /// <summary>
        /// The prompts after a sale and after a return are independent string flags.
        /// </summary>
        public string promptWhetherToSettleAfterSale { get; set; }

        public string promptWhetherToSettleAfterReturn { get; set; }

        //批发开单 设置-销售:销售后更新往来单位自定义价格
        public string updateCustomPriceAfterSale { get; set; }

        //批发开单: 不足信用额度时,禁止审核
        public string banAuditWhenInsufficientCredit { get; set; }
        //批发开单: 销售价添加时<批发最低价,禁止审核
        public string banAuditWhenpriceLTminprice { get; set; }

        //批发开单: 需用支付密码审核
        public string banAuditWhenNeedPayPassword { get; set; }
        //营销设置:所有批发单据打印往来单位编号
        public string printCustomerNo { get; set; }
        //营销设置:订货单打印往来单位编号
        public string printCustomerNoForOrder { get; set; }
        //营销设置:销售单打印往来单位编号
        public string printCustomerNoForSell { get; set; }
        //营销设置:退货单打印往来单位编号
        public string printCustomerNoForReturn { get; set; }
        //批发开单: 有商品库存不足时禁止销售退货
        public string notAllowSellWhenStockShort { get; set; }
        //批发开单: 有商品库存不足时禁止订货
        public string notAllowOrderWhenStockShort { get; set; }
        //批发开单：按照员工类型显示往来单位
        public string showCustomerByWorkerType { get; set; }

        //批发开单: 禁止赠送品销售
        public string wholesaleFclPurchaase { get; set; }

        //批发开单: 默认上次下单的仓库
        public string defaultLastWarehouse { get; set; }


    }
}
