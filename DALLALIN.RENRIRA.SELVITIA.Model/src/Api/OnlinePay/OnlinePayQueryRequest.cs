/*
 * Paged query filter for online payment records, narrowed by payment business type and batch id.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.OnlinePay
{
    public class OnlinePayQueryRequest : BasePageRequest
    {
        public PayBusType busType { get; set; }

        public string batchId { get; set; }
    }
}
