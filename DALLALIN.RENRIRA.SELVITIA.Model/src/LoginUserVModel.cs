/*
 * Holds the state of a logged-in user: tenant, app key and secret, the worker, the store they
 * belong to, whether it is the head store, the store they operate in, a storage access domain, and
 * the view and edit price permission strings.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels
{
    public class LoginUserVModel
    {
        public string TenantId { get; set; }
        public string TenantName { get; set; }
        public string AppKey { get; set; }
        public string AppSecret { get; set; }
        public WorkerVModel Worker { get; set; }
        public StoreVModel BelongStore { get; set; }
        public bool IsHeadStore { get; set; }
        public StoreVModel OprStore { get; set; }
        public string OSSAccessDomain { get; set; }
        public string ViewPriceAuth { get; set; }
        public string EditPriceAuth { get; set; }
    }
}
