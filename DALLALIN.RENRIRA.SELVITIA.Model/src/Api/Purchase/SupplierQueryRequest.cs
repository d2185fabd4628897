/*
 * Paged query parameters for suppliers, filtered by one or several manager types, a
 * business-frozen flag and an optional prepayment range.
 */
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase
{
    /// <summary>
    /// 供应商查询的请求参数
    /// </summary>
    public class SupplierQueryRequest : BasePageRequest
    {
        /// <summary>
        /// 往来类型
        /// </summary>
        public string managerType { get; set; }

        /// <summary>
        /// 往来类型
        /// </summary>
        public List<string> managerTypes { get; set; }

        /// <summary>
        /// 是否禁用业务
        /// </summary>
        public int frozenBusiness { get; set; }

        /// <summary>
        /// 预收款
        /// </summary>
        public decimal? minPrePayAmount { get; set; }

        /// <summary>
        /// 预收款
        /// </summary>
        public decimal? maxPrePayAmount { get; set; }

        /// <summary>
        /// frozenBusiness starts at -1 rather than 0 or 1, and both prepayment bounds start as
        /// null, so after a reset none of them holds a concrete value; base.Init runs after these
        /// assignments.
        /// </summary>
        public override void Init()
        {
            frozenBusiness = -1;
            minPrePayAmount = null;
            maxPrePayAmount = null;
            managerType = string.Empty;
            base.Init();
        }
    }
}
