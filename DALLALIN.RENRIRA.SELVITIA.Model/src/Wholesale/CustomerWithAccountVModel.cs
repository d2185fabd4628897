using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    /// <summary>
    /// 客户视图模型（包含账户信息），用于详情展示
    /// </summary>
    public class CustomerWithAccountVModel : CustomerVModel
    {
        /// <summary>
        /// 预付金额
        /// </summary>
        public decimal accountPrepayAmount { get; set; }

        /// <summary>
        /// 免费预收
        /// </summary>
        public decimal accountFreePrepayAmount { get; set; }

        /// <summary>
        /// 可用预收
        /// </summary>
        public decimal accountValidPrepayAmount { get; set; }

        /// <summary>
        /// 应收款总额
        /// </summary>
        public decimal accountTotalAmount { get; set; }

        /// <summary>
        /// 授信额度
        /// </summary>
        public decimal accountCreditline { get; set; }

        /// <summary>
        /// 已用额度
        /// </summary>
        public decimal accountUsedCreditline { get; set; }

        /// <summary>
        /// 冻结额度
        /// </summary>
        public decimal accountFreezeCreditline { get; set; }

        /// <summary>
        /// 可用额度
        /// </summary>
        public decimal accountValidCreditline { get; set; }

        /// <summary>
        /// 可用金额（账户表，结算使用此值计算）
        /// </summary>
        public decimal accountValidAmount { get; set; }

        /// <summary>
        /// 未结算金额（旧累计金额，保留兼容）
        /// </summary>
        public decimal accountUnSettleAmount { get; set; }
    }
}
