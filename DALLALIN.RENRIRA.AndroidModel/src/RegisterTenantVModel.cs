/*
 * Pairs a tenant code with a store number, both plain strings.
 */
namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	public class RegisterTenantVModel
    {
        public string tenantCode { get; set; }
        public string storeNo { get; set; }
    }
}
