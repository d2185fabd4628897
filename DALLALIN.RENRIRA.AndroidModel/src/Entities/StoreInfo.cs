using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 门店（pos_store_info）
    /// </summary>
    [Table("pos_store_info")]
    public class StoreInfo : BaseEntity
    {
        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 删除标识
        /// </summary>
        [Column("deleteFlag")]
        public int DeleteFlag { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 订单电话
        /// </summary>
        public string OrderTel { get; set; }

        /// <summary>
        /// 打印名称
        /// </summary>
        public string PrintName { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Tel { get; set; }

        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// 仓库编号
        /// </summary>
        public string WarehouseId { get; set; }

        /// <summary>
        /// 微店营业状态（1营业、0休息）
        /// </summary>
        public int MallBusinessFlag { get; set; }

        /// <summary>
        /// 微店门店（1开通微店）
        /// </summary>
        public int MallStoreFlag { get; set; }

        /// <summary>
        /// 微店出餐时间
        /// </summary>
        public string ServingTime { get; set; }
    }
}
