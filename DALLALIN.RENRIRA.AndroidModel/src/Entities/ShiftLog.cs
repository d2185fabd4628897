using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 班次（pos_shift_log）
    /// </summary>
    [Table("pos_shift_log")]
    public class ShiftLog : BaseEntity
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 班次时间
        /// </summary>
        public string ShiftTime { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 接收员工编码
        /// </summary>
        public string AcceptWorkerNo { get; set; }

        /// <summary>
        /// 结束处理时间
        /// </summary>
        public string EndDealTime { get; set; }

        /// <summary>
        /// 首处理时间
        /// </summary>
        public string FirstDealTime { get; set; }

        /// <summary>
        /// 备用金
        /// </summary>
        public decimal Imprest { get; set; }

        /// <summary>
        /// 收银机编码
        /// </summary>
        public string PosNo { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string StoreId { get; set; }

        /// <summary>
        /// 员工编号
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 员工编码
        /// </summary>
        public string WorkerNo { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 方案编号
        /// </summary>
        public string PlanId { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string StoreNo { get; set; }

        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// 员工名称
        /// </summary>
        public string WorkerName { get; set; }
    }
}
