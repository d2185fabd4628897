/*
 * Edits the price-label template that is kept as JSON in the global configuration. OnInitialized
 * copies the stored template into the size, padding, barcode and content fields the page binds to.
 * When nothing deserialises, it copies the 40×30 default that LoadTemplate builds instead.
 * BuildTemplate turns those fields back into a PrintLabelTemplate on demand, and both Save and
 * TestPrint go through it, so a test print uses the current edits whether or not they were saved.
 * The content list is handed to the built template as the same list object, not a copy.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidCommon.Helpers;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.PriceTicket
{
    /// <summary>
    /// 标签设计
    /// </summary>
    [Route("/priceticket-design")]
    public partial class PriceTicketDesign : BasePage
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
        [Inject]
        private NavigationManager navigationManager { get; set; }
        /// <summary>
        /// Holds a Name from labelTempSigns; AddContent looks the entry up by this name with First,
        /// so a value matching no name makes First throw.
        /// </summary>
        private string labelTempSign;
        /// <summary>
        /// Holds one entry of labelSpecs; only entries of the form width*height change the size
        /// fields when OnLabelSpecChanged runs.
        /// </summary>
        private string cbxLabelSpec;
        /// <summary>
        /// All size, padding, count and DPI fields start at 0, and isInit starts false, until they
        /// are assigned.
        /// </summary>
        private int labelWidthCom;
        private int labelHeightCom;
        private int labelRowLengthCom;
        private int labelColumnLength;
        private int labelTopPaddingCom;
        private int labelLeftPaddingCom;
        private int labelColumnNum;
        private int barcodeHeight;
        private bool productNameNewLine;
        private bool printBorder;
        private int barcodeLineWidth;
        /// <summary>
        /// Declared as IEnumerable, so each enumeration may rerun the source if it was built as a
        /// deferred query.
        /// </summary>
        private IEnumerable<SelectedItem> fontSizes;
        private IEnumerable<SelectedItem> rotateSizes;
        private int printDpi;
        private bool isInit;

        /// <summary>
        /// 模板的打印内容
        /// </summary>
        private List<PrinterContent> contentList = new List<PrinterContent>();

        private string message;

        /// <summary>
        /// 标签规格（宽*高，毫米）
        /// </summary>
        private static readonly string[] labelSpecs = { "40*30", "50*30", "60*40", "70*50", "自定义" };

        /// <summary>
        /// 可加入模板的标记：名称与内容（条码类按名称取数据）
        /// </summary>
        private static readonly (string Name, string Text)[] labelTempSigns =
        {
            ("品名", "#Name#"), ("简称", "#ShortName#"), ("规格", "规格:#SpecName#"), ("单位", "单位:#UnitName#"),
            ("售价", "￥#SalePrice#"), ("会员价", "会员价:#VipPrice#"), ("特价", "特价:#SpecialPrice#"),
            ("特价有效期", "#SpecialPriceLimitDateDesc#"), ("产地", "产地:#ProductArea#"), ("品牌", "#BrandName#"),
            ("供应商", "#SupplierName#"), ("条码", "#BarCode#"), ("自编码", "#SubNo#"), ("保质期", "保质期:#ValidDays#天"),
            ("条码(一维码)", "#BarCode#"), ("自编码(一维码)", "#SubNo#"), ("规格码(一维码)", "#SpecCode#"), ("文字", "文字"),
        };

        protected override void OnInitialized()
        {
            base.OnInitialized();
            fontSizes = new List<SelectedItem> { new("1", "正常"), new("2", "倍宽"), new("3", "倍高"), new("4", "倍宽高"), new("5", "三倍") };
            rotateSizes = new List<SelectedItem> { new("0", "0°"), new("90", "90°"), new("180", "180°"), new("270", "270°") };
            // Starts on the first sign so AddContent has a valid name before the user picks one.
            labelTempSign = labelTempSigns[0].Name;
            var template = LoadTemplate();
            // If the stored values carry fractions, the int casts drop them, and BuildTemplate
            // then saves the whole numbers back.
            labelWidthCom = (int)template.Control.BqWidth;
            labelHeightCom = (int)template.Control.BqHeight;
            labelRowLengthCom = (int)template.Control.LabelRowLength;
            labelColumnLength = (int)template.Control.LabelColumnLength;
            labelTopPaddingCom = template.Control.TopPadding;
            labelLeftPaddingCom = template.Control.LeftPadding;
            labelColumnNum = template.Control.LabelColumnNum;
            barcodeHeight = (int)template.Control.BarcodeHeight;
            barcodeLineWidth = (int)template.Control.BarcodeLineWidth;
            productNameNewLine = template.Control.ProductNameNewLine;
            printBorder = template.Control.PrintBorder;
            // A template stored without a content list still yields an empty editable list, so
            // AddContent and the Max inside it never see null.
            contentList = template.ContentList ?? new List<PrinterContent>();
            // Width 50 and height 30 give "50*30", which is in labelSpecs, so that spec is
            // selected; 45 and 30 give "45*30", which is not, so "自定义" is selected and the fields
            // keep 45 and 30.
            cbxLabelSpec = labelSpecs.Contains($"{labelWidthCom}*{labelHeightCom}") ? $"{labelWidthCom}*{labelHeightCom}" : "自定义";
            // Takes the Dpi of the price-ticket printer object when one is returned, otherwise
            // Define.DefaultDpi.
            printDpi = PrintHelper.GetPriceTicketPrinterObject(false)?.Dpi ?? Define.DefaultDpi;
            // Set only after every field above has been filled from the template.
            isInit = true;
        }

        /// <summary>
        /// 保存的价签模板（price_label_template）；没有保存过时为默认的40*30模板
        /// </summary>
        public static PrintLabelTemplate LoadTemplate()
        {
            // Public and static, so callers can read the template without this page; whenever
            // deserialising the stored string yields null, the built-in default stands in. The
            // default stacks four items at y 1, 6, 11 and 19, with the price at font size 4 and
            // the others at 1.
            return JsonUtils.Deserialize<PrintLabelTemplate>(BusinessDataCache.Cache.GlobalConfigStringValue(BusinessConsts.PRICE_LABEL_TEMPLATE)) ?? new PrintLabelTemplate
            {
                Control = new PrinterControl { BqWidth = 40, BqHeight = 30, LabelRowLength = 2, LabelColumnLength = 2, LabelColumnNum = 1, BarcodeHeight = 40, BarcodeLineWidth = 2, LeftPadding = 1, TopPadding = 1 },
                ContentList = new List<PrinterContent>
                {
                    NewContent("品名", "#Name#", 1, 1, 1),
                    NewContent("规格", "规格:#SpecName#", 1, 6, 1),
                    NewContent("售价", "￥#SalePrice#", 1, 11, 4),
                    NewContent("条码(一维码)", "#BarCode#", 1, 19, 1),
                },
            };
        }

        /// <summary>
        /// Type becomes "barcode" only for names ending in "(一维码)"; "条码" and "条码(一维码)" both print
        /// #BarCode#, but the first is text and the second a barcode. Each new item is printable
        /// with rotation "0".
        /// </summary>
        private static PrinterContent NewContent(string name, string text, int x, int y, int fontSize)
        {
            return new PrinterContent { Name = name, Text = text, X = x, Y = y, FontSize = fontSize, Rotation = "0", PrintFlag = true, Type = name.EndsWith("(一维码)") ? "barcode" : "text" };
        }

        /// <summary>
        /// 选择标签规格：按宽*高填入尺寸
        /// </summary>
        private void OnLabelSpecChanged()
        {
            // "60*40" splits into two parts and sets 60 and 40; "自定义" has no '*', gives one part
            // and leaves the typed width and height unchanged.
            var size = cbxLabelSpec.Split('*');
            if (size.Length == 2)
            {
                labelWidthCom = size[0].ToInt();
                labelHeightCom = size[1].ToInt();
            }
        }

        /// <summary>
        /// 把选中的标记加到模板，放在最后一项下面
        /// </summary>
        private void AddContent()
        {
            var sign = labelTempSigns.First(o => o.Name == labelTempSign);
            // The new item goes at the left padding, 5 below the largest Y in the list, with font
            // size 1; with the default Ys 1, 6, 11 and 19 it lands at 24, and on an empty list at
            // 0.
            contentList.Add(NewContent(sign.Name, sign.Text, labelLeftPaddingCom, contentList.Count == 0 ? 0 : contentList.Max(o => o.Y) + 5, 1));
        }

        /// <summary>
        /// Builds a fresh template from the fields on each call; LabelColumnNum is raised to at
        /// least 1, so 0 or a negative entry is stored as 1, while the other values pass through as
        /// edited.
        /// </summary>
        private PrintLabelTemplate BuildTemplate()
        {
            return new PrintLabelTemplate
            {
                Control = new PrinterControl
                {
                    BqWidth = labelWidthCom, BqHeight = labelHeightCom, LabelRowLength = labelRowLengthCom, LabelColumnLength = labelColumnLength,
                    LabelColumnNum = Math.Max(labelColumnNum, 1), TopPadding = labelTopPaddingCom, LeftPadding = labelLeftPaddingCom,
                    BarcodeHeight = barcodeHeight, BarcodeLineWidth = barcodeLineWidth, ProductNameNewLine = productNameNewLine, PrintBorder = printBorder,
                },
                ContentList = contentList,
            };
        }

        /// <summary>
        /// 保存模板到配置
        /// </summary>
        private async Task Save()
        {
            // The template is serialised under the print-option group and the price-label key, the
            // same key LoadTemplate reads, so the next load of this page shows what was saved.
            var config = BusinessDataCache.Cache.BuildConfigValue(BusinessConsts.GROUP_PRINT_OPTION_PARAMETER, BusinessConsts.PRICE_LABEL_TEMPLATE, JsonUtils.Serialize(BuildTemplate()));
            // The message reports the bool that SaveConfig returns.
            message = await SettingBusiness.Instance.SaveConfig(config) ? "模板已保存" : "模板保存失败";
        }

        /// <summary>
        /// 用当前设计（未保存也可）打印第一个商品的测试标签
        /// </summary>
        private async Task TestPrint()
        {
            // Only the first entry of the sellable product list is used; a null or empty list ends
            // the test with an error dialog.
            var product = ProductBusiness.Instance.GetPosCanSaleProduct()?.FirstOrDefault();
            if (product == null)
            {
                await AlertDialog.ShowErrorMessage("没有可打印的商品");
                return;
            }
            // Ext1 and ProductPriceLabelTicket are set on the object DeepCloneByEmit returns, not
            // on the list entry.
            product = product.DeepCloneByEmit();
            product.Ext1 = "1";
            product.ProductPriceLabelTicket = null;
            // The lambda yields true only after PrintPriceTicketLabelTest completes, and the
            // message is set only when Invoke hands that true back.
            if (await Invoke(async () => { await PrintHelper.PrintPriceTicketLabelTest(product, BuildTemplate()); return true; }))
            {
                message = $"测试标签已发送：{product.Name}";
            }
        }
    }
}
