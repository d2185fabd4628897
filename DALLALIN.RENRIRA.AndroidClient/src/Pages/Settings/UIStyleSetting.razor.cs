/*
 * Loads the product-list style and category display settings into the page's fields when the page
 * initializes, lets the user edit them, and writes them back as global config entries on Save.
 * Save stores five config entries one after another. It then copies the style values into the
 * static Define settings so the running session uses them at once. Last, it sends a
 * PRODUCT_STYLE_CHANGE message carrying the same ProductStyleParam. The fields read at start-up
 * and the fields written on save must stay paired, or a value is lost or reset on the next load.
 */
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidCommon.Helpers;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    /// <summary>
    /// 界面风格：商品列表的样式（ProductStyleEnable、ProductStyleParameter，收银页由 ProductBusiness.GetProductSetting 读取）与分类显示设置
    /// </summary>
    public partial class UIStyleSetting
    {
        /// <summary>
        /// 字体、图片样式的选项
        /// </summary>
        static readonly (string Value, string Text)[] Styles = { ("normal", "标准"), ("large", "大"), ("small", "小") };

        protected override void OnInitialized()
        {
            base.OnInitialized();
            var cache = BusinessDataCache.Cache;
            // The enable flag is read from its own global config entry, apart from the parameter
            // object.
            productStyleEnable = cache.GlobalConfigBoolValue(BusinessConsts.PRODUCT_STYLE_ENABLE);
            var param = ProductBusiness.Instance.GetProductSetting();
            // When no saved parameter exists, every style field keeps its declared initial value.
            if (param != null)
            {
                // A null font or image style keeps the current default instead of blanking it.
                // Likewise, Rows or Columns of zero or less fall back to the defaults, so a saved
                // Columns of 0 leaves the initial value.
                fontStyle = param.FontStyle ?? fontStyle;
                imageStyle = param.ImageStyle ?? imageStyle;
                hidePrice = param.HidePrice;
                showBarcode = param.ShowBarcode;
                showUsejin = param.ShowUsejin;
                showWeight = param.ShowWeight;
                showUnit = param.ShowUnit;
                showPicture = param.ShowPicture;
                productOrderByType = param.ProductOrderByType ?? "";
                rows = param.Rows > 0 ? param.Rows : rows;
                columns = param.Columns > 0 ? param.Columns : columns;
            }
            categorySettingEnable = cache.GlobalConfigBoolValue(BusinessConsts.CATEGORY_SETTING_ENABLE);
            categorySalesEnable = cache.GlobalConfigBoolValue(BusinessConsts.CATEGORY_SALES_ENABLE);
            // The shown IDs are stored as one comma-joined string. RemoveEmptyEntries turns an
            // empty string into an empty list and drops doubled commas, so "3,,7" gives ["3","7"].
            selectedCategorys = cache.GlobalConfigStringValue(BusinessConsts.CATEGORY_SETTING_SHOW_IDS).Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
            // May be null. The null-coalescing below then gives an empty list, and with no
            // elements the Exists lambda never runs.
            allCategorys = cache.Catgories;
            // 一级类别（上级不在类别中的）
            categorys = (allCategorys ?? new()).FindAll(x => !allCategorys.Exists(p => p.Id == x.ParentId)).OrderBy(x => x.OrderNo).ToList();
        }

        /// <summary>
        /// 勾选或取消一个显示的类别
        /// </summary>
        private void ToggleCategory(string id)
        {
            // Remove returns false when the ID was absent, so each call either removes or adds it.
            // The list stays free of duplicates as long as it started without them.
            if (!selectedCategorys.Remove(id))
            {
                selectedCategorys.Add(id);
            }
        }

        /// <summary>
        /// 保存界面风格：商品样式、分类设置，并通知收银页刷新
        /// </summary>
        private async Task Save()
        {
            var param = new ProductStyleParam()
            {
                FontStyle = fontStyle,
                ImageStyle = imageStyle,
                HidePrice = hidePrice,
                ShowBarcode = showBarcode,
                ShowUsejin = showUsejin,
                ShowWeight = showWeight,
                ShowUnit = showUnit,
                ShowPicture = showPicture,
                ProductOrderByType = productOrderByType,
                Rows = rows,
                Columns = columns,
            };
            // Each entry is a group, a key and a value. Booleans are stored as "1"/"0", the
            // parameter as JSON, and the selected IDs comma-joined in the same form OnInitialized
            // splits.
            var configs = new (string Group, string Key, string Value)[]
            {
                (BusinessConsts.PRODUCT_STYLE_GROUP, BusinessConsts.PRODUCT_STYLE_ENABLE, productStyleEnable ? "1" : "0"),
                (BusinessConsts.PRODUCT_STYLE_GROUP, BusinessConsts.PRODUCT_STYLE_PARAMETER, JsonUtils.Serialize(param)),
                (BusinessConsts.CATEGORY_SETTING_GROUP, BusinessConsts.CATEGORY_SETTING_ENABLE, categorySettingEnable ? "1" : "0"),
                (BusinessConsts.CATEGORY_SETTING_GROUP, BusinessConsts.CATEGORY_SALES_ENABLE, categorySalesEnable ? "1" : "0"),
                (BusinessConsts.CATEGORY_SETTING_GROUP, BusinessConsts.CATEGORY_SETTING_SHOW_IDS, string.Join(",", selectedCategorys)),
            };
            // Entries are saved in sequence. If one save throws, the later entries, the Define
            // update and the change message are all skipped.
            foreach (var config in configs)
            {
                await SettingBusiness.Instance.SaveConfig(BusinessDataCache.Cache.BuildConfigValue(config.Group, config.Key, config.Value));
            }
            // 本次运行的界面样式
            Define.FontStyle = fontStyle;
            Define.ImageStyle = imageStyle;
            Define.SystemConfig.HidePrice = hidePrice;
            Define.SystemConfig.ShowBarcode = showBarcode;
            Define.SystemConfig.ShowUsejin = showUsejin;
            Define.SystemConfig.ShowWeight = showWeight;
            Define.SystemConfig.ShowUnit = showUnit;
            Define.SystemConfig.ShowPicture = showPicture;
            Define.SystemConfig.ProductOrderByType = productOrderByType;
            // Only Columns is mirrored into Define, as ProductGridColumns; Rows exists only in the
            // saved parameter.
            Define.SystemConfig.ProductGridColumns = columns;
            // Listeners get the same object that was serialized, and Define already holds the new
            // values when they run.
            await EventsManager.MsgEvent.Send(BusinessConsts.PRODUCT_STYLE_CHANGE, param);
            await AlertDialog.ShowConfirm("界面风格已保存", "提示", false);
        }
    }
}
