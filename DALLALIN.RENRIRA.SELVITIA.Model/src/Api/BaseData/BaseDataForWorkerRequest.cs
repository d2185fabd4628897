/*
 * Request parameters for worker lists: the shared base-data filters plus a store id and a worker
 * type code.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData
{
    /// <summary>
    /// 查询员工列表的请求参数
    /// </summary>
    public class BaseDataForWorkerRequest : BaseDataRequest
    {
        /// <summary>
        /// Zeroes both extra filters after the base constructor has set the inherited defaults; 0
        /// is not one of the type codes 1 to 6 listed on workerType.
        /// </summary>
        public BaseDataForWorkerRequest()
        {
            storeId = 0;
            workerType = 0;
        }

        /// <summary>
        /// 导购员所属门店编号
        /// </summary>
        public long storeId { get; set; }

        /// <summary>
        /// 员工类型（1:导购员，2:收银员，3:后台操作员，4:决策者，5:业务员，6：配送员）
        /// </summary>
        public int workerType { get; set; }
    }
}
