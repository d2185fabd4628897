/*
 * Edits one label print template at a time. The selected template key picks a JSON config value,
 * and LoadTemplate turns it into paper size, padding and print items, or into defaults. The spec
 * picker overwrites width and height, and Save writes everything back under the same key.
 */
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    /// <summary>
    /// 标签打印设置：包装、水单、厨打标签的模板（配置 package_label_template 等，打印标签时按它排版）
    /// </summary>
    public partial class TicketForLabelSetting
    {
        /// <summary>
        /// 标签模板：配置键、名称
        /// </summary>
        static readonly (string Key, string Text)[] Templates =
        {
            (BusinessConsts.PACKAGE_LABEL_TEMPLATE, "包装标签"),
            (BusinessConsts.WATER_LABEL_TEMPLATE, "水单标签"),
            (BusinessConsts.CHUDA_LABEL_TEMPLATE, "厨打标签"),
        };

        /// <summary>
        /// 常用的标签规格（宽x高，毫米）
        /// </summary>
        static readonly string[] LabelSpecs = { "40x30", "50x30", "60x40", "70x50" };

        /// <summary>
        /// 当前模板的打印项
        /// </summary>
        private List<PrinterContent> contents = new List<PrinterContent>();

        protected override void OnInitialized()
        {
            base.OnInitialized();
            fontSizes = new[] { "1", "2", "3", "4", "5" }.Select(x => new SelectedItem(x, x + "号"));
            rotateSizes = new[] { "0", "90", "180", "270" }.Select(x => new SelectedItem(x, x + "°"));
            // The first template, package labels, is selected and loaded when the page opens.
            labelTempSign = Templates[0].Key;
            LoadTemplate();
        }

        /// <summary>
        /// 读取选中的标签模板；没有时用默认的排版（店名、品名、价格、数量、金额、条码、时间）
        /// </summary>
        private void LoadTemplate()
        {
            // When the template or its parts come back null, the defaults below are used instead.
            var template = JsonUtils.Deserialize<PrintLabelTemplate>(BusinessDataCache.Cache.GlobalConfigStringValue(labelTempSign));
            var control = template?.Control ?? new PrinterControl() { BqWidth = 40, BqHeight = 30, LabelRowLength = 2 };
            // Default items stack down the label 4 units apart from Y=2, so the seventh item
            // (print time) lands at 2+6*4=26. Name trims only the outer '#', so '价格:#价格#' becomes
            // '价格:#价格'.
            contents = template?.ContentList ?? new[] { "#店铺名称#", "#品名#", "价格:#价格#", "数量:#数量#", "金额:#金额#", "#条形码#", "#打印时间#" }
                .Select((text, i) => new PrinterContent() { X = 2, Y = 2 + i * 4, FontSize = 1, Rotation = "0", Type = "text", Name = text.Trim('#'), Text = text, PrintFlag = true })
                .ToList();
            labelWidthCom = (int)control.BqWidth;
            labelHeightCom = (int)control.BqHeight;
            labelRowLengthCom = (int)control.LabelRowLength;
            labelTopPaddingCom = control.TopPadding;
            labelLeftPaddingCom = control.LeftPadding;
            // Builds the spec text in the same 'WxH' form as LabelSpecs, e.g. 40x30, so
            // OnLabelSpecChanged can split it back.
            cbxLabelSpec = $"{labelWidthCom}x{labelHeightCom}";
        }

        /// <summary>
        /// 选择规格：设置标签宽高
        /// </summary>
        private void OnLabelSpecChanged()
        {
            // '60x40' splits into width 60 and height 40; the text needs an 'x' for size[1] to
            // exist.
            var size = cbxLabelSpec.Split('x');
            labelWidthCom = size[0].ToInt();
            labelHeightCom = size[1].ToInt();
        }

        /// <summary>
        /// 保存当前标签模板
        /// </summary>
        private async Task Save()
        {
            // The item list is the one loaded or edited on the page; nothing else is merged in.
            var template = new PrintLabelTemplate()
            {
                Control = new PrinterControl()
                {
                    BqWidth = labelWidthCom,
                    BqHeight = labelHeightCom,
                    LabelRowLength = labelRowLengthCom,
                    TopPadding = labelTopPaddingCom,
                    LeftPadding = labelLeftPaddingCom,
                },
                ContentList = contents,
            };
            // Stored under the business group with the selected template's key, the same key
            // LoadTemplate reads.
            await SettingBusiness.Instance.SaveConfig(BusinessDataCache.Cache.BuildConfigValue(BusinessConsts.GROUP_BUSINESS, labelTempSign, JsonUtils.Serialize(template)));
            await AlertDialog.ShowConfirm("标签设置已保存", "提示", false);
        }
    }
}
