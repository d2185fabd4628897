using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-hotsellingproduct")]
    public class HotSellingProductSetting:BasePage
    {
        #region
        /// <summary>
        /// Field initializers run when the page is constructed, so these int copies keep the values
        /// current at that moment and later changes to CurrentUserInfo are not seen.
        /// </summary>
        int hotSellingProductEnableType = settingModel.Mem.CurrentUserInfo.HotSellingProductEnableType;
        int hotSellingProductDays = settingModel.Mem.CurrentUserInfo.HotSellingProductDays;

        List<HotSellingProductModel> customerHotSellingData = new List<HotSellingProductModel>();

        List<HotSellingProductModel> autoHotSellingData = new List<HotSellingProductModel>();

        HotSellingProductModel currentSelected = new HotSellingProductModel();

        /// <summary>
        /// This starts false.
        /// </summary>
        private bool isloadAutoSelling=false;

        /// <summary>
        /// This is a nested row model in which every text member is nullable and SalePrice defaults
        /// to 0.
        /// </summary>
        public class HotSellingProductModel
        {
            public string? ProductId { get; set; }
            public string? BarCode { get; set; }
            public string? Name { get; set; }
            public string? SubNo { get; set; }
            public decimal SalePrice { get; set; }
            public string? Spec { get; set; }
            public string? Unit { get; set; }
        }

        #endregion

        /// <summary>
        /// 畅销品设置（本地配置 hotSellingProductEnable / hotSellingProductDays）
        /// </summary>
        static class settingModel
        {
            public static class Mem
            {
                public static class CurrentUserInfo
                {
                    /// <summary>
                    /// 0 关闭 1任意商品 2本地商品
                    /// </summary>
                    public static int HotSellingProductEnableType => BusinessDataCache.Cache.GetConfigIntValue(BusinessConsts.HOTSELLING_PRODUCT_ENABLE, 0);
                    public static int HotSellingProductDays => BusinessDataCache.Cache.GetConfigIntValue(BusinessConsts.HOTSELLING_PRODUCT_DAYS, 0);
                }
            }
        }
    }

}
