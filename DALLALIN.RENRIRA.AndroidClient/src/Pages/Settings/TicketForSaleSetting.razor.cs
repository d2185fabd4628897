/*
 * Edits the sales receipt template for the current paper width and shows a live text preview. Page
 * fields hold each option: SetDefault or Restore fills them, ApplyDesigner derives column widths
 * from a style, and BuildTemplate turns the fields into thirteen ordered print areas. Preview
 * renders that template with sample data through PrintPage. Save stores it under a key that ends
 * with the paper width, so each width keeps its own template, and changing the paper type reloads
 * from that width's key.
 */
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Template;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    /// <summary>
    /// 销售小票设置：按勾选的打印项组成结账单模板，存为门店的打印模版（配置“Print_Sell_{租户}_{纸宽}”），
    /// 结账打印时 PrintHelper.GetSalesOrderTemplate 读取它
    /// </summary>
    public partial class TicketForSaleSetting
    {
        /// <summary>
        /// 商品明细的一列：打印项、是否打印、标题、宽度、截取、对齐、换行
        /// </summary>
        record struct Column(PrintItemNameEnums Code, bool Show, string Title, int Width, PrintItemCutType Cut, PrintItemAlign Align, bool NewLine);

        /// <summary>
        /// 打印区域的顺序：抬头、单据信息、明细标题、分隔线、明细（第5个区域，PrintPage 在它后面加做法）、合计、支付、
        /// 会员（7、9，非会员时去掉）、礼品卡（8，没有礼品卡支付时去掉）、赠券、页脚、二维码
        /// </summary>
        const int HeadArea = 0, InfoArea = 1, CaptionArea = 2, ProductArea = 4, TotalArea = 5, PayArea = 6, MemberArea = 7, GiftCardArea = 8, CardArea = 9, CouponArea = 10, FootArea = 11, CodeArea = 12;

        /// <summary>
        /// 每行字符数
        /// </summary>
        int CharLength => numberCharLength > 0 ? numberCharLength : (int)pageType;

        /// <summary>
        /// 纸宽（毫米）：模板按纸宽保存，打印时按打印机的纸宽读取
        /// </summary>
        int PageWidth => pageType switch { PagerType.每行32个字符_58纸 => 58, PagerType.每行40个字符_76纸 => 76, _ => 80 };

        /// <summary>
        /// The key ends with the paper width, e.g. '_58' on 58 mm paper, so templates for different
        /// widths do not overwrite each other.
        /// </summary>
        string TemplateKey => string.Format("Print_{0}_{1}_{2}", PrintTicketEnum.Sell.ToStr(), BusinessConsts.TenantId, PageWidth);

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Option values are spelled like the cut, align and font enum members; the texts are
            // the labels shown.
            allCutTypes = new[] { ("CutRight", "截掉超出"), ("CutLeft", "截掉前面"), ("ChangeLine", "换行"), ("ShowOmit", "省略号") }.Select(x => new SelectedItem(x.Item1, x.Item2));
            allAlignTypes = new[] { ("Left", "居左"), ("Center", "居中"), ("Right", "居右"), ("Spacing", "两端") }.Select(x => new SelectedItem(x.Item1, x.Item2));
            allFontTypes = new[] { ("Normal", "正常"), ("DoubleHeight", "倍高"), ("DoubleWidth", "倍宽"), ("DoubleHeightWidth", "倍宽倍高") }.Select(x => new SelectedItem(x.Item1, x.Item2));
            // Paper size defaults to 80 mm when unset, and a stored number that is not a PagerType
            // member also falls back to 80 mm.
            var size = BusinessDataCache.Cache.GlobalConfigIntValue(BusinessConsts.SALE_TICK_PRINT_SIZE, (int)PagerType.每行42个字符_80纸);
            pageType = Enum.IsDefined(typeof(PagerType), size) ? (PagerType)size : PagerType.每行42个字符_80纸;
            // Load runs after pageType is set because TemplateKey and CharLength both depend on
            // it.
            Load();
        }

        /// <summary>
        /// 读取当前纸宽保存的模板；没有时用默认的打印项
        /// </summary>
        private void Load()
        {
            // A missing config value becomes an empty string before it is deserialized.
            var saved = JsonUtils.Deserialize<SalesOrderTemplate>(BusinessDataCache.Cache.GetConfigStringValue(TemplateKey) ?? "");
            // Without saved print areas the page starts from the defaults; otherwise the saved
            // areas are read back into the fields.
            if (saved?.Template?.PrintAreas == null)
            {
                SetDefault();
            }
            else
            {
                Restore(saved);
            }
            // Restore's last preview happens inside SetDefault, before the restored values are
            // set, so the preview is rebuilt here from the final fields.
            Preview();
        }

        private void OnPageTypeChanged()
        {
            // Clearing the manual character count lets CharLength follow the new paper type.
            // Unsaved edits are replaced by the template stored for the new width.
            numberCharLength = 0;
            Load();
        }

        /// <summary>
        /// 默认的小票：店名、标题、流水号、收银员、机号、时间、明细、合计、支付、会员信息、电话地址与页脚
        /// </summary>
        private void SetDefault()
        {
            // The manual character count is cleared first so that ApplyDesigner sizes the columns
            // from the paper type.
            numberCharLength = 0;
            (chkStoreName, txtStoreName, cmbStoreFont, chkTitle, txtTitle, cmbTitleFont) = (true, "", PrintItemFontSize.DoubleHeightWidth, true, "销售小票", PrintItemFontSize.DoubleHeight);
            (chkOrderType, chkFlow, chkOrderNo, chkCashier, chkCashierNo, chkPerson, chkPosNo, chkSaleTime) = (false, true, false, true, false, false, true, true);
            (chkProductCount, chkProductSum, chkSaleAmount, chkReceivableAmount, chkWipe, chkConsumeAmount, chkPayDetails) = (true, false, true, true, true, true, true);
            (chkVipName, chkVipNo, chkMemberPhone, chkPoint, chkPointResidue, chkPlusConsume) = (true, true, false, true, true, false);
            (chkSurplusAmount, chkSmallChange, chkSmallChangeResidue, chkCard, chkSurplusAmountResidue, chkSurplusConsume) = (false, false, false, true, true, false);
            (chkPhone, chkAddress, chkRemark, chkPrintTime, chkFootMsg, txtFootMsg) = (true, true, false, true, true, "谢谢惠顾，欢迎再次光临");
            (numberTickHeadRows, numberTickFootRows, cmbBarCode, cmbCodeAlign) = (0, 0, 0, PrintItemAlign.Center);
            // The zero widths here are overwritten by ApplyDesigner below, which computes them
            // from CharLength.
            SetColumns(new[]
            {
                new Column(PrintItemNameEnums.ProductName, true, "商品名称", 0, PrintItemCutType.ChangeLine, PrintItemAlign.Left, false),
                new Column(PrintItemNameEnums.BarCode, false, "条码", 0, PrintItemCutType.CutRight, PrintItemAlign.Left, false),
                new Column(PrintItemNameEnums.Number, true, "数量", 0, PrintItemCutType.CutRight, PrintItemAlign.Right, false),
                new Column(PrintItemNameEnums.Price, true, "单价", 0, PrintItemCutType.CutRight, PrintItemAlign.Right, false),
                new Column(PrintItemNameEnums.OldPrice, false, "原价", 0, PrintItemCutType.CutRight, PrintItemAlign.Right, false),
                new Column(PrintItemNameEnums.Total, true, "小计", 0, PrintItemCutType.CutRight, PrintItemAlign.Right, false),
            });
            designerStyle = SelfDesignerEnum.品名整行数量单价小计;
            // ApplyDesigner also refreshes the preview.
            ApplyDesigner();
        }

        /// <summary>
        /// Columns come out in a fixed order: name, barcode, quantity, price, original price,
        /// subtotal. SetColumns and ApplyDesigner address them by index 0 to 5, so all three must
        /// keep that order. The barcode column's Show comes from chkOrderCode.
        /// </summary>
        Column[] GetColumns() => new[]
        {
            new Column(PrintItemNameEnums.ProductName, chkProductName, txtProductName, numberProductWidth, cmbProductCut, cmbProductAlign, chkProductNewLine),
            new Column(PrintItemNameEnums.BarCode, chkOrderCode, txtBarCode, numberBarCodeWidth, cmbBarCodeCut, cmbBarCodeAlign, chkBarCodeNewLine),
            new Column(PrintItemNameEnums.Number, chkNumber, txtQuantity, numberQuantityWidth, cmbNumberCut, cmbNumberAlign, chkNumberNewLine),
            new Column(PrintItemNameEnums.Price, chkPrice, txtPrice, numberPriceWidth, cmbPriceCut, cmbPriceAlign, chkPriceNewLine),
            new Column(PrintItemNameEnums.OldPrice, chkOriginPrice, txtOldPrice, numberOriginPriceWidth, cmbOriginPriceCut, cmbOriginPriceAlign, chkOriginPriceNewLine),
            new Column(PrintItemNameEnums.Total, chkTotal, txtTotal, numberTotalWidth, cmbTotalCut, cmbTotalAlign, chkTotalNewLine),
        };

        /// <summary>
        /// Writes a six-column array back into the page fields by position; an array with fewer
        /// than six entries throws.
        /// </summary>
        void SetColumns(Column[] c)
        {
            (chkProductName, txtProductName, numberProductWidth, cmbProductCut, cmbProductAlign, chkProductNewLine) = (c[0].Show, c[0].Title, c[0].Width, c[0].Cut, c[0].Align, c[0].NewLine);
            (chkOrderCode, txtBarCode, numberBarCodeWidth, cmbBarCodeCut, cmbBarCodeAlign, chkBarCodeNewLine) = (c[1].Show, c[1].Title, c[1].Width, c[1].Cut, c[1].Align, c[1].NewLine);
            (chkNumber, txtQuantity, numberQuantityWidth, cmbNumberCut, cmbNumberAlign, chkNumberNewLine) = (c[2].Show, c[2].Title, c[2].Width, c[2].Cut, c[2].Align, c[2].NewLine);
            (chkPrice, txtPrice, numberPriceWidth, cmbPriceCut, cmbPriceAlign, chkPriceNewLine) = (c[3].Show, c[3].Title, c[3].Width, c[3].Cut, c[3].Align, c[3].NewLine);
            (chkOriginPrice, txtOldPrice, numberOriginPriceWidth, cmbOriginPriceCut, cmbOriginPriceAlign, chkOriginPriceNewLine) = (c[4].Show, c[4].Title, c[4].Width, c[4].Cut, c[4].Align, c[4].NewLine);
            (chkTotal, txtTotal, numberTotalWidth, cmbTotalCut, cmbTotalAlign, chkTotalNewLine) = (c[5].Show, c[5].Title, c[5].Width, c[5].Cut, c[5].Align, c[5].NewLine);
        }

        /// <summary>
        /// 选择明细样式：按样式设置各列的打印、宽度与换行（自定义时不改）
        /// </summary>
        private void ApplyDesigner()
        {
            // The custom style keeps the user's own widths and only refreshes the preview.
            if (designerStyle == SelfDesignerEnum.自定义)
            {
                Preview();
                return;
            }
            // c is a sixth of the line, e.g. a 32-character line gives c = 5.
            int w = CharLength, c = w / 6;
            // Only the two barcode styles show the barcode column.
            var barcode = designerStyle is SelfDesignerEnum.品名条码整行数量单价小计 or SelfDesignerEnum.品名条码数量单价原价小计;
            var cols = GetColumns();
            // For w = 32, the name (and barcode) take full 32-character lines, and quantity and
            // price take 10 each. The subtotal takes 32 - 20 = 12, so the row adds up to exactly
            // 32, and the original price is hidden.
            if (designerStyle is SelfDesignerEnum.品名整行数量单价小计 or SelfDesignerEnum.品名条码整行数量单价小计)
            {
                // 品名（条码）各占一行，数量、单价、小计三等分一行
                cols[0] = cols[0] with { Show = true, Width = w, NewLine = true };
                cols[1] = cols[1] with { Show = barcode, Width = w, NewLine = true };
                cols[2] = cols[2] with { Show = true, Width = w / 3, NewLine = false };
                cols[3] = cols[3] with { Show = true, Width = w / 3, NewLine = false };
                cols[4] = cols[4] with { Show = false, Width = c, NewLine = false };
                cols[5] = cols[5] with { Show = true, Width = w - 2 * (w / 3), NewLine = true };
            }
            else
            {
                // 品名（有条码时品名占一行、条码在前）与数量、单价、原价、小计同一行
                var first = w - 4 * c;
                // For w = 32, first = 32 - 4*5 = 12. Without a barcode, the name takes 12 and the
                // four numbers take 5 each on one row. With a barcode, the name gets its own full
                // line and the barcode takes the 12 instead.
                cols[0] = cols[0] with { Show = true, Width = barcode ? w : first, NewLine = barcode };
                cols[1] = cols[1] with { Show = barcode, Width = first, NewLine = false };
                cols[2] = cols[2] with { Show = true, Width = c, NewLine = false };
                cols[3] = cols[3] with { Show = true, Width = c, NewLine = false };
                cols[4] = cols[4] with { Show = true, Width = c, NewLine = false };
                // Only the last column of the row ends the line.
                cols[5] = cols[5] with { Show = true, Width = c, NewLine = true };
            }
            // The with expressions changed copies of the structs, so the copies must be written
            // back to the fields to take effect.
            SetColumns(cols);
            Preview();
        }

        /// <summary>
        /// 按当前的设置组成小票模板
        /// </summary>
        SalesOrderTemplate BuildTemplate()
        {
            var w = CharLength;
            // Creates 13 areas with SortIndex 0 to 12, including the unnamed index 3 between
            // captions and products. List position equals SortIndex, which the area constants rely
            // on.
            var areas = Enumerable.Range(HeadArea, CodeArea + 1).Select(i => new PrintArea() { SortIndex = i, LoopDataSourceProperty = "" }).ToList();
            // Width 0 means the full line, so an Item with no width spans CharLength characters.
            PrintItemTemplate Item(PrintItemNameEnums code, string title = null, PrintItemAlign align = PrintItemAlign.Left, PrintItemFontSize font = PrintItemFontSize.Normal, object text = null, int width = 0, bool newLine = true, PrintItemCutType cut = PrintItemCutType.ChangeLine, PrintItemType type = PrintItemType.Text)
                => new PrintItemTemplate() { ItemCode = code, Title = title, Align = align, FontSize = font, DefaultValue = text, Width = width > 0 ? width : w, NewLine = newLine, CutType = cut, ItemType = type };
            void Add(int area, bool show, PrintItemTemplate item)
            {
                // Unchecked items are left out of the template entirely, which is how Restore
                // later tells that they were off.
                if (show) areas[area].Items.Add(item);
            }
            PrintItemTemplate Line() => Item(PrintItemNameEnums.AutoText, text: "-", type: PrintItemType.SplitLineType);
            // Blank lines are AutoText items holding a space; Restore counts such items to get the
            // head and foot blank rows back.
            PrintItemTemplate Blank() => Item(PrintItemNameEnums.AutoText, text: " ", cut: PrintItemCutType.CutRight);

            // Blank rows go first in the head, before the store name.
            for (var i = 0; i < numberTickHeadRows; i++) areas[HeadArea].Items.Add(Blank());
            // Without custom text, the store's own name code is printed. With text, the
            // HeadStoreName code is used, and the text travels in the saved HeadStoreName field.
            Add(HeadArea, chkStoreName, Item(string.IsNullOrWhiteSpace(txtStoreName) ? PrintItemNameEnums.StoreName : PrintItemNameEnums.HeadStoreName, align: PrintItemAlign.Center, font: cmbStoreFont));
            Add(HeadArea, chkTitle && !string.IsNullOrWhiteSpace(txtTitle), Item(PrintItemNameEnums.AutoText, align: PrintItemAlign.Center, font: cmbTitleFont, text: txtTitle));
            Add(InfoArea, chkOrderType, Item(PrintItemNameEnums.OrderType, "单据类型"));
            Add(InfoArea, chkFlow, Item(PrintItemNameEnums.Flow, "流水号"));
            Add(InfoArea, chkOrderNo, Item(PrintItemNameEnums.OrderNo, "单号"));
            Add(InfoArea, chkPosNo, Item(PrintItemNameEnums.PosNo, "机号"));
            // One cashier item covers both the name and number options; the Cashier and CashierNo
            // flags of the saved template decide which parts print.
            Add(InfoArea, chkCashier || chkCashierNo, Item(PrintItemNameEnums.Cashier, "收银员"));
            Add(InfoArea, chkPerson, Item(PrintItemNameEnums.SalePerson, "营业员"));
            Add(InfoArea, chkSaleTime, Item(PrintItemNameEnums.SaleTime, "销售时间"));
            // The caption area starts with a separator; Restore drops separators so caption
            // positions match product item positions.
            areas[CaptionArea].Items.Add(Line());
            // Each shown column adds a caption and a product item in the same order, so caption i
            // belongs to product item i.
            foreach (var col in GetColumns().Where(x => x.Show))
            {
                areas[CaptionArea].Items.Add(Item(PrintItemNameEnums.AutoText, align: col.Align, text: col.Title, width: col.Width, newLine: col.NewLine, cut: PrintItemCutType.CutRight));
                areas[ProductArea].Items.Add(Item(col.Code, align: col.Align, width: col.Width, newLine: col.NewLine, cut: col.Cut));
            }
            // Binds the product area to the data source's Products list.
            areas[ProductArea].LoopDataSourceProperty = nameof(CheckoutDataSource.Products);
            // Area 3 holds only the separator printed between captions and products.
            areas[3].Items.Add(Line());
            areas[TotalArea].Items.Add(Line());
            Add(TotalArea, chkProductCount, Item(PrintItemNameEnums.ProductCount));
            Add(TotalArea, chkProductSum, Item(PrintItemNameEnums.ProductSum, "商品数量"));
            Add(TotalArea, chkSaleAmount, Item(PrintItemNameEnums.SaleAmount, "商品金额", PrintItemAlign.Spacing));
            Add(TotalArea, chkConsumeAmount, Item(PrintItemNameEnums.ConsumeAmount, "优惠金额", PrintItemAlign.Spacing));
            Add(TotalArea, chkWipe, Item(PrintItemNameEnums.Wipe, "抹零", PrintItemAlign.Spacing));
            Add(TotalArea, chkReceivableAmount, Item(PrintItemNameEnums.ReceivableAmount, "应收金额", PrintItemAlign.Spacing, PrintItemFontSize.DoubleHeight));
            Add(PayArea, chkPayDetails, Item(PrintItemNameEnums.PaymentName));
            // Payment lines are bound to PayDetails; the list areas below are bound the same way
            // to their own lists.
            areas[PayArea].LoopDataSourceProperty = nameof(CheckoutDataSource.PayDetails);
            Add(MemberArea, chkVipName, Item(PrintItemNameEnums.VipName, "会员"));
            Add(MemberArea, chkVipNo, Item(PrintItemNameEnums.VipNo, "会员号"));
            Add(MemberArea, chkMemberPhone, Item(PrintItemNameEnums.MemberPhone, "手机号"));
            Add(MemberArea, chkPlusConsume, Item(PrintItemNameEnums.PlusConsume, "PLUS优惠"));
            Add(MemberArea, chkPoint, Item(PrintItemNameEnums.Point, "本单积分"));
            Add(MemberArea, chkPointResidue, Item(PrintItemNameEnums.PointResidue, "剩余积分"));
            Add(MemberArea, chkSurplusAmount, Item(PrintItemNameEnums.SurplusAmount, "储值支付"));
            Add(MemberArea, chkSmallChange, Item(PrintItemNameEnums.SmallChangeAmount, "零钱"));
            Add(MemberArea, chkSmallChangeResidue, Item(PrintItemNameEnums.SmallChangeAmountResidue, "零钱余额"));
            Add(GiftCardArea, chkCard, Item(PrintItemNameEnums.CardNo, "礼品卡"));
            areas[GiftCardArea].LoopDataSourceProperty = nameof(CheckoutDataSource.GiftCards);
            // Card number and balance share one row: for w = 32 each gets 16, and for an odd width
            // such as 33 the balance gets 17.
            Add(CardArea, chkSurplusAmountResidue, Item(PrintItemNameEnums.CardNo, "储值卡", width: w / 2, newLine: false, cut: PrintItemCutType.CutRight));
            Add(CardArea, chkSurplusAmountResidue, Item(PrintItemNameEnums.SurplusAmountResidue, "余额", PrintItemAlign.Right, width: w - w / 2));
            areas[CardArea].LoopDataSourceProperty = nameof(CheckoutDataSource.SurplusAmountResidue);
            Add(CouponArea, chkSurplusConsume, Item(PrintItemNameEnums.CouponName, "赠券"));
            areas[CouponArea].LoopDataSourceProperty = nameof(CheckoutDataSource.SurplusConsume);
            areas[FootArea].Items.Add(Line());
            Add(FootArea, chkPhone, Item(PrintItemNameEnums.Phone, "电话"));
            Add(FootArea, chkAddress, Item(PrintItemNameEnums.Address, "地址"));
            Add(FootArea, chkRemark, Item(PrintItemNameEnums.Remark, "备注"));
            Add(FootArea, chkPrintTime, Item(PrintItemNameEnums.PrintTime, "打印时间"));
            Add(FootArea, chkFootMsg && !string.IsNullOrWhiteSpace(txtFootMsg), Item(PrintItemNameEnums.TickFootMsg, align: PrintItemAlign.Center));
            // The QR code is added when any size other than 0 is chosen.
            Add(CodeArea, cmbBarCode != 0, Item(PrintItemNameEnums.TickQrCode, align: cmbCodeAlign, type: PrintItemType.QrCode));
            // Foot blank rows come after the QR code, at the very end.
            for (var i = 0; i < numberTickFootRows; i++) areas[CodeArea].Items.Add(Blank());

            var template = new CheckoutPrintTemplate();
            template.PrintAreas.AddRange(areas);
            // Options that are not print items travel alongside the areas: the manual character
            // count, the cashier parts and the store heading text. The foot message is empty when
            // unchecked.
            return new SalesOrderTemplate()
            {
                PrintCharLength = numberCharLength,
                Cashier = chkCashier,
                CashierNo = chkCashierNo,
                HeadStoreName = txtStoreName,
                TickFootMsg = chkFootMsg ? txtFootMsg : "",
                Template = template,
            };
        }

        /// <summary>
        /// 从保存的模板读回各项设置
        /// </summary>
        void Restore(SalesOrderTemplate saved)
        {
            // Starting from the defaults means any option the saved template does not mention
            // keeps its default value.
            SetDefault();
            var areas = saved.Template.PrintAreas;
            // Areas are found by SortIndex, not list position; a missing area reads as empty, so
            // its options come back unchecked.
            List<PrintItemTemplate> Items(int sort) => areas.FirstOrDefault(x => x.SortIndex == sort)?.Items ?? new List<PrintItemTemplate>();
            bool Has(int sort, PrintItemNameEnums code) => Items(sort).Exists(x => x.ItemCode == code);
            var head = Items(HeadArea);
            var store = head.Find(x => x.ItemCode is PrintItemNameEnums.StoreName or PrintItemNameEnums.HeadStoreName);
            // The title is the first non-blank AutoText in the head; blank AutoText items there
            // are counted as head blank rows.
            var title = head.Find(x => x.ItemCode == PrintItemNameEnums.AutoText && !string.IsNullOrWhiteSpace(x.DefaultValue?.ToString()));
            numberCharLength = saved.PrintCharLength;
            (chkStoreName, txtStoreName, cmbStoreFont) = (store != null, saved.HeadStoreName ?? "", store?.FontSize ?? cmbStoreFont);
            (chkTitle, txtTitle, cmbTitleFont) = (title != null, title?.DefaultValue?.ToString() ?? txtTitle, title?.FontSize ?? cmbTitleFont);
            numberTickHeadRows = head.Count(x => x.ItemCode == PrintItemNameEnums.AutoText && string.IsNullOrWhiteSpace(x.DefaultValue?.ToString()));
            // Every AutoText in the code area counts as a foot blank row, since the QR item has
            // its own code.
            numberTickFootRows = Items(CodeArea).Count(x => x.ItemCode == PrintItemNameEnums.AutoText);
            (chkCashier, chkCashierNo) = (saved.Cashier, saved.CashierNo);
            (chkOrderType, chkFlow, chkOrderNo, chkPosNo, chkPerson, chkSaleTime) = (Has(InfoArea, PrintItemNameEnums.OrderType), Has(InfoArea, PrintItemNameEnums.Flow), Has(InfoArea, PrintItemNameEnums.OrderNo), Has(InfoArea, PrintItemNameEnums.PosNo), Has(InfoArea, PrintItemNameEnums.SalePerson), Has(InfoArea, PrintItemNameEnums.SaleTime));
            (chkProductCount, chkProductSum, chkSaleAmount, chkConsumeAmount, chkWipe, chkReceivableAmount) = (Has(TotalArea, PrintItemNameEnums.ProductCount), Has(TotalArea, PrintItemNameEnums.ProductSum), Has(TotalArea, PrintItemNameEnums.SaleAmount), Has(TotalArea, PrintItemNameEnums.ConsumeAmount), Has(TotalArea, PrintItemNameEnums.Wipe), Has(TotalArea, PrintItemNameEnums.ReceivableAmount));
            chkPayDetails = Has(PayArea, PrintItemNameEnums.PaymentName);
            (chkVipName, chkVipNo, chkMemberPhone, chkPlusConsume, chkPoint, chkPointResidue) = (Has(MemberArea, PrintItemNameEnums.VipName), Has(MemberArea, PrintItemNameEnums.VipNo), Has(MemberArea, PrintItemNameEnums.MemberPhone), Has(MemberArea, PrintItemNameEnums.PlusConsume), Has(MemberArea, PrintItemNameEnums.Point), Has(MemberArea, PrintItemNameEnums.PointResidue));
            (chkSurplusAmount, chkSmallChange, chkSmallChangeResidue) = (Has(MemberArea, PrintItemNameEnums.SurplusAmount), Has(MemberArea, PrintItemNameEnums.SmallChangeAmount), Has(MemberArea, PrintItemNameEnums.SmallChangeAmountResidue));
            (chkCard, chkSurplusAmountResidue, chkSurplusConsume) = (Has(GiftCardArea, PrintItemNameEnums.CardNo), Has(CardArea, PrintItemNameEnums.SurplusAmountResidue), Has(CouponArea, PrintItemNameEnums.CouponName));
            (chkPhone, chkAddress, chkRemark, chkPrintTime) = (Has(FootArea, PrintItemNameEnums.Phone), Has(FootArea, PrintItemNameEnums.Address), Has(FootArea, PrintItemNameEnums.Remark), Has(FootArea, PrintItemNameEnums.PrintTime));
            (chkFootMsg, txtFootMsg) = (Has(FootArea, PrintItemNameEnums.TickFootMsg), string.IsNullOrEmpty(saved.TickFootMsg) ? txtFootMsg : saved.TickFootMsg);
            var code = Items(CodeArea).Find(x => x.ItemCode == PrintItemNameEnums.TickQrCode);
            // 打印引擎按默认大小打印二维码，模板只记是否打印
            (cmbBarCode, cmbCodeAlign) = (code == null ? 0 : QRCodeSizeMode.默认, code?.Align ?? cmbCodeAlign);
            // 明细各列：明细区域的打印项，标题取明细标题区域（分隔线之后）同位置的文字
            var products = Items(ProductArea);
            // Separators are dropped so the caption list lines up index for index with the product
            // items.
            var captions = Items(CaptionArea).FindAll(x => x.ItemType != PrintItemType.SplitLineType);
            SetColumns(GetColumns().Select(col =>
            {
                // Example: if the saved products are name, quantity, subtotal, the subtotal has
                // index 2 and takes caption 2. A missing caption keeps the default title.
                var index = products.FindIndex(x => x.ItemCode == col.Code);
                // Columns absent from the saved product area are hidden but keep their default
                // title and width.
                if (index < 0) return col with { Show = false };
                var item = products[index];
                return new Column(col.Code, true, captions.ElementAtOrDefault(index)?.DefaultValue?.ToString() ?? col.Title, item.Width, item.CutType, item.Align, item.NewLine);
            }).ToArray());
            // The custom style stops ApplyDesigner from overwriting the restored widths.
            designerStyle = SelfDesignerEnum.自定义;
        }

        /// <summary>
        /// 用示例数据按当前设置排出小票，显示在右侧
        /// </summary>
        private void Preview()
        {
            // Sample order with two products and a cash payment. Store phone, address, POS number
            // and cashier come from the current session values, and the store name falls back to a
            // sample name. Cashier shows number and name joined by '/' when both are checked.
            var data = new CheckoutDataSource()
            {
                StoreName = BusinessConsts.Store?.PrintName ?? "示例门店",
                HeadStoreName = txtStoreName,
                Title = txtTitle,
                OrderType = "销售",
                Flow = "0001",
                OrderNo = "T202401010001",
                PosNo = BusinessConsts.PosNo,
                Cashier = (chkCashierNo ? BusinessConsts.Worker?.No : "") + (chkCashierNo && chkCashier ? "/" : "") + (chkCashier ? BusinessConsts.Worker?.Name : ""),
                SalePerson = "张三",
                SaleTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                ProductCount = "共3件商品",
                ProductSum = 3,
                SaleAmount = 16.50m,
                ConsumeAmount = 0.50m,
                Wipe = 0,
                ReceivableAmount = 16.00m,
                VipName = "李*",
                VipNo = "M0001",
                Point = "16",
                PointResidue = "116",
                Phone = BusinessConsts.Store?.OrderTel,
                Address = BusinessConsts.Store?.Address,
                Remark = "",
                PrintTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                TickFootMsg = chkFootMsg ? txtFootMsg : "",
                TickQrCode = "T202401010001",
                Products = new List<CheckoutProductItem>()
                {
                    new() { ProductName = "可口可乐 330ml", BarCode = "6901234567890", Number = "2", Price = "3.00", OldPrice = "3.00", Total = 6.00m },
                    new() { ProductName = "乐事薯片 原味 70g", BarCode = "6901234567891", Number = "1", Price = "7.50", OldPrice = "8.00", Total = 7.50m },
                },
                PayDetails = new List<CheckoutPayItems>() { new() { PaymentName = "现金 20.00" }, new() { PaymentName = "找零 4.00" } },
                SurplusAmountResidue = new List<VipSurplusAmountResidueItems>() { new() { CardNo = "M0001", SurplusAmountResidue = "100.00" } },
                SurplusConsume = new List<CheckoutCouponItems>(),
                GiftCards = new List<GiftCardItems>(),
            };
            sbPreview.Clear();
            try
            {
                // The built template is also kept in tickParamer.
                tickParamer = BuildTemplate();
                foreach (var content in new PrintPage(data, tickParamer.Template, CharLength, true).GetPrintContent())
                {
                    // QR rows show as a bracketed label with their content, and other rows as
                    // plain text, at the current CharLength.
                    sbPreview.AppendLine(content.Format == RowFormat.QRCode ? $"[二维码 {content.Content}]" : content.Content.ToString());
                }
            }
            catch (Exception ex)
            {
                // A build or render error appears as text in the preview instead of escaping the
                // event handler.
                sbPreview.AppendLine(ex.Message);
            }
        }

        /// <summary>
        /// 保存：当前纸宽的小票模板与纸张大小
        /// </summary>
        private async Task Save()
        {
            // The template is saved first. Because of &&, the paper size is saved only if the
            // template save succeeded, and ok is true only when both saves did.
            var ok = await SettingBusiness.Instance.SaveConfig(BusinessDataCache.Cache.BuildConfigValue(BusinessConsts.PrintTemplate.GroupPrintTemplate, TemplateKey, JsonUtils.Serialize(BuildTemplate())))
                && await SettingBusiness.Instance.SaveConfig(BusinessDataCache.Cache.BuildConfigValue(BusinessConsts.SALE_TICK_PRINT_SETTING_GROUP, BusinessConsts.SALE_TICK_PRINT_SIZE, ((int)pageType).ToString()));
            Preview();
            await AlertDialog.ShowConfirm(ok ? "小票设置已保存" : "小票设置保存失败", "提示", false);
        }

        /// <summary>
        /// 恢复默认的打印项
        /// </summary>
        private void Reset()
        {
            // Restores the defaults for the current paper type without saving; the stored template
            // stays until Save.
            SetDefault();
            Preview();
        }
    }
}
