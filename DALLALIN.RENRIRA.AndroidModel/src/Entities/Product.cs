using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品（pos_product）
    /// </summary>
    [Table("pos_product")]
    public class Product : BaseEntity
    {
        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// 分类编号
        /// </summary>
        public string CategoryId { get; set; }

        /// <summary>
        /// 分类路径
        /// </summary>
        public string CategoryPath { get; set; }

        /// <summary>
        /// 商品类型：1-普通商品,2-组合商品,3-组合明细,4-服务型商品,6-虚拟卡券,7-系统内置,8-金行业套装商品,9-加工商品,10-加工原料
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        /// 副编码
        /// </summary>
        public string SubNo { get; set; }

        /// <summary>
        /// 其它编码
        /// </summary>
        public string OtherNo { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 英文名
        /// </summary>
        public string English { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Rem { get; set; }

        /// <summary>
        /// 简称
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public string UnitId { get; set; }

        /// <summary>
        /// 品牌编号
        /// </summary>
        public string BrandId { get; set; }

        /// <summary>
        /// 存储方式
        /// </summary>
        public int StorageType { get; set; }

        /// <summary>
        /// 存放位置
        /// </summary>
        public string StorageAddress { get; set; }

        /// <summary>
        /// 采购控制
        /// </summary>
        public int PurchaseControl { get; set; }

        /// <summary>
        /// 采购周期
        /// </summary>
        public int PurchaserCycle { get; set; }

        /// <summary>
        /// 保质期（天）
        /// </summary>
        public int ValidDays { get; set; }

        /// <summary>
        /// 产地
        /// </summary>
        public string ProductArea { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 规格数
        /// </summary>
        public int SpNum { get; set; }

        /// <summary>
        /// 快速盘点
        /// </summary>
        public int QuickInventoryFlag { get; set; }

        /// <summary>
        /// 收银机可售
        /// </summary>
        public int PosSellFlag { get; set; }

        /// <summary>
        /// 批次库存
        /// </summary>
        public int BatchStockFlag { get; set; }

        /// <summary>
        /// 称重商品：1是
        /// </summary>
        public int WeightFlag { get; set; }

        /// <summary>
        /// 称重方式
        /// </summary>
        public int WeightWay { get; set; }

        /// <summary>
        /// 秤码
        /// </summary>
        public string SteelyardCode { get; set; }

        /// <summary>
        /// 打印标签
        /// </summary>
        public int LabelPrintFlag { get; set; }

        /// <summary>
        /// 参与促销
        /// </summary>
        public int PromotionFlag { get; set; }

        /// <summary>
        /// 返利方式
        /// </summary>
        public int ReturnType { get; set; }

        /// <summary>
        /// 返利比例
        /// </summary>
        public decimal ReturnRate { get; set; }

        /// <summary>
        /// 积分值
        /// </summary>
        public decimal PointValue { get; set; }

        /// <summary>
        /// 介绍
        /// </summary>
        public string Introduction { get; set; }

        /// <summary>
        /// 进项税率
        /// </summary>
        public decimal PurchaseTax { get; set; }

        /// <summary>
        /// 销项税率
        /// </summary>
        public decimal SaleTax { get; set; }

        /// <summary>
        /// 联营扣率
        /// </summary>
        public decimal LyRate { get; set; }

        /// <summary>
        /// 全部编码（逗号分隔）
        /// </summary>
        public string AllCode { get; set; }

        /// <summary>
        /// 删除标识
        /// </summary>
        [Column("deleteFlag")]
        public int DeleteFlag { get; set; }

        /// <summary>
        /// 允许修改供应商
        /// </summary>
        public int AllowEditSup { get; set; }

        /// <summary>
        /// 扩展1
        /// </summary>
        public string Ext1 { get; set; }

        /// <summary>
        /// 扩展2
        /// </summary>
        public string Ext2 { get; set; }

        /// <summary>
        /// 扩展3
        /// </summary>
        public string Ext3 { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyUser { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        [Column("modifyDate")]
        public string ModifyDate { get; set; }

        /// <summary>
        /// 扩展信息（Json）
        /// </summary>
        public string ExtendInfo { get; set; }

        /// <summary>
        /// 颜色尺码商品
        /// </summary>
        public int ColorSizeFlag { get; set; }
    }
}
