/*
 * Chooses and returns the card reader implementation from global settings. Reading must be enabled
 * and a reader parameter JSON must be stored, or a NotSupportedException explains which step is
 * missing. The JSON names the brand, port and baud, and the matching singleton is returned with
 * those values applied.
 */
using System;

namespace DALLALIN.RENRIRA.AndroidBusiness.CardOperateApi
{
    /// <summary>
    /// 创建读卡器CardDeviceFactory
    /// </summary>
    public class CardDeviceFactory
    {
        /// <summary>
        /// 创建读卡器
        /// </summary>
        /// <returns></returns>
        public static AbstractCardDeviceApi GetCardDeviceApi()
        {
            // The enable flag defaults to false, so a missing setting counts as disabled and ends
            // at the exception at the bottom.
            bool flag = BusinessDataCache.Cache.GlobalConfigBoolValue(DALLALIN.RENRIRA.AndroidModel.SystemGlobalConfigCodeEnums.cardreadEnable.ToString(), false);
            if (flag)
            {
                string configValue = BusinessDataCache.Cache.GlobalConfigStringValue(DALLALIN.RENRIRA.AndroidModel.SystemGlobalConfigCodeEnums.cardreadParameter.ToString());
                if (!string.IsNullOrEmpty(configValue))
                {
                    // Keys missing from the stored JSON keep the CardReadItem defaults, COM1 and
                    // 9600.
                    CardReadItem cardInfo = DALLALIN.RENRIRA.AndroidCommon.JsonUtils.Deserialize<CardReadItem>(configValue);
                    switch (cardInfo.Name)
                    {
                        //四川迈特瑞斯读卡器  YHJ-202010A-WGS-K1
                        //四川迈特瑞斯读卡器  YHJ-202010A-WGS-2017
                        case DALLALIN.RENRIRA.AndroidModel.CardReadBrandEnum.四川迈测瑞斯科技:
                        case DALLALIN.RENRIRA.AndroidModel.CardReadBrandEnum.四川迈测瑞斯科技WSGK1:
                            // Both brand cases convert the port name with
                            // MHCardOperateApi.TransPort2MH, so "COM3" becomes 2 and an unknown
                            // name becomes 0.
                            return MHCardOperateApi.Instance(MHCardOperateApi.TransPort2MH(cardInfo.Port), cardInfo.Baud);
                        case DALLALIN.RENRIRA.AndroidModel.CardReadBrandEnum.深圳联房RDR525S:
                            return LFCardOperateApi.Instance(MHCardOperateApi.TransPort2MH(cardInfo.Port), cardInfo.Baud);
                        default:
                            // Any brand not listed reaches this branch, including a value that
                            // deserialized but has no case.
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
