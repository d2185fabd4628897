/*
 * Requests and reports AI steelyard CD keys through the store service. DecodeCDKey posts a key for
 * the current store and DES-decrypts the returned payload. UploadCDKeyUsed sends the key saved in
 * global config, together with an identifier for this device.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness.Apis
{
    public class AISteelyardApi : BaseApi
    {
        public async Task<string?> DecodeCDKey(string cdKey)
        {
            // Without a cached authentication or a store id, no request is made and null is
            // returned.
            if (BusinessDataCache.Cache.Authc == null || string.IsNullOrWhiteSpace(BusinessConsts.StoreId))
                return null;

            var postData = new
            {
                tenantId = BusinessConsts.StoreId,
                cdKey = cdKey,
                systemType = 2,
            };
            var result = await Post<Dictionary<string, string>>("store.aisteelyard.decodecdkey", postData);
            var salt = result["Salt"];
            var data = result["Data"];
            // The decryption key is the server-issued salt followed by the store id.
            return SecurityUtil.DesDecrypt(salt + BusinessConsts.StoreId, data);
        }

        public async Task UploadCDKeyUsed()
        {
            // When no key is saved, the method returns without contacting the server.
            var cdKey = BusinessDataCache.Cache.GlobalConfigStringValue("aikeycode");
            if (!string.IsNullOrWhiteSpace(cdKey))
            {
                var postData = new
                {
                    tenantId = BusinessConsts.StoreId,
                    cdKey = cdKey,
                    systemType = 2,
                    serialNo = AndroidHelper.GetDeviceName() + "-" + AndroidHelper.GetDeviceId(),
                };
                await Post("store.aisteelyard.usecdkey", postData);
            }
        }
    }
}
