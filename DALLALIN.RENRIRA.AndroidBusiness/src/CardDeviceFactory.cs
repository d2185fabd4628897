/*
 * Builds the card reader API object from global configuration. The reader must be enabled, and its
 * JSON parameter is deserialized into a CardReadItem whose Name picks the implementation, given
 * the converted port and the baud. A disabled reader, an empty parameter or an unknown model
 * throws NotSupportedException rather than returning null.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using System;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public class CardDeviceFactory
    {
        /// <summary>
        /// 获取读卡器型号API对象
        /// </summary>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        public static CardOperateApi.AbstractCardDeviceApi GetCardDeviceApi()
        {

            // The default is false, so a missing setting counts as disabled.
            if (BusinessDataCache.Cache.GlobalConfigBoolValue("cardreadEnable", false))
            {
                string cfgParam = BusinessDataCache.Cache.GlobalConfigStringValue("cardreadParameter");
                // Both null and empty parameters reach the "not configured" exception.
                if (!string.IsNullOrEmpty(cfgParam))
                {
                    var cfgItem = JsonUtils.Deserialize<CardOperateApi.CardReadItem>(cfgParam);
                    switch (cfgItem.Name)
                    {
                        // GC100 falls through, sharing the MH implementation with MHT500.
                        case CardReadBrandEnum.GC100:
                        case CardReadBrandEnum.MHT500:
                            return CardOperateApi.MHCardOperateApi.Instance(CardOperateApi.MHCardOperateApi.TransPort2MH(cfgItem.Port), cfgItem.Baud);
                        case CardReadBrandEnum.DK201:
                            // The LF API still receives its port through the MH conversion helper.
                            return CardOperateApi.LFCardOperateApi.Instance(CardOperateApi.MHCardOperateApi.TransPort2MH(cfgItem.Port), cfgItem.Baud);
                        default:
                            throw new NotSupportedException("未支持的读卡器设备");
                    }
                }
                else
                {
                    throw new NotSupportedException("未配置读卡器");
                }
            }
            else
            {
                throw new NotSupportedException("未设置启用读卡器");
            }
        }
    }
}
