/*
 * Carries the tenant, user name and password submitted to log in.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels
{
    public class LoginVModel
    {
        public string tenantId { get; set; }
        public string tenantName { get; set; }
        public string userName { get; set; }
        public string password { get; set; }
    }
}
