/*
 * Request parameters for customer route lists: the shared base-data filters plus an area id.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData
{
    /// <summary>
    /// 查询客户路线列表请求参数
    /// </summary>
    public class BaseDataForCustomerRouteRequest : BaseDataRequest
    {
        /// <summary>
        /// The BaseDataRequest constructor runs before this body, so the inherited filters are
        /// already defaulted when areaId is zeroed.
        /// </summary>
        public BaseDataForCustomerRouteRequest()
        {
            areaId = 0;
        }

        /// <summary>
        /// 区域编号 
        /// </summary>
        public long areaId { get; set; }
    }
}
