/*
 * Adds or edits one receipt or label printer together with the tickets it prints. Each ticket type
 * has its own bool field. TicketTypes pairs the page text with the name stored in
 * PrinterTicket.PrintTicket, and GetTicket and SetTicket map that text to the fields. LoadPrinter
 * reads the PrinterItem and its ticket rows into the fields; Save writes the printer and replaces
 * all its ticket rows in one transaction, then refreshes the cache. In label mode only label
 * tickets are saved, and in receipt mode only the rest.
 */
using Android.Bluetooth;
using BootstrapBlazor.Components;
using Printer = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System;
using System.Collections.Generic;
using static Android.Bluetooth.BluetoothClass;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
using DALLALIN.RENRIRA.AndroidCommon;
using System.Text;
using OrderItem = DALLALIN.RENRIRA.AndroidModel.DataModels.OrderItem;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/edit-printer")]
    [Route("/edit-printer/{EditId}")]
    public partial class EditPrinter : BasePage
    {
        #region Fields
        /// <summary>
        /// Empty means a new printer; Save sets it to the new id afterwards.
        /// </summary>
        [Parameter]
        public String? EditId { get; set; }

        [Inject]

        private NavigationManager navigationManager { get; set; }

        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
       

        /// <summary>
        /// Filled on init with 0, 90, 180 and 270; each value is the number as text.
        /// </summary>
        List<SelectedItem> tagRotations = new List<SelectedItem>();

        /// <summary>
        /// The rotation is kept as text, with "90" as the default.
        /// </summary>
        String selectedTagRotation = "90";

        /// <summary>
        /// There is one entry, whose value comes from the LABEL member of a new PrinterTicketType
        /// instance.
        /// </summary>
        List<SelectedItem> printerTicketType = new List<SelectedItem> { new SelectedItem(new PrinterTicketType().LABEL, "标签打印机") };

        /// <summary>
        /// Empty for a receipt printer and the LABEL value for a label printer; IsLabel compares
        /// against it.
        /// </summary>
        String selectedPrinterTicketType = "";


        /// <summary>
        /// Every port type except None, filled on init.
        /// </summary>
        List<SelectedItem> printerPorts = new List<SelectedItem>();

        /// <summary>
        /// Decides which of printerIp, serialDeviceName, usbDeviceName and bluetoothDeviceName Save
        /// keeps.
        /// </summary>
        Printer.PortType selectedPrinterPort = Printer.PortType.串口;

        String printerName = "";
        /// <summary>
        /// Checked only for the network (网口) port and saved empty for the others.
        /// </summary>
        String printerIp = "";

        /// <summary>
        /// Saved brand name; Save falls back to the default brand when this name is not in the
        /// brand list.
        /// </summary>
        String printerBrand = "";

        List<SelectedItem> printerBrands = new List<SelectedItem>();

        /// <summary>
        /// Each ticket type has its own flag; only the first starts true and all the others start
        /// false.
        /// </summary>
        bool 结账单 = true, 交班单 = false, 挂单 = false, 寄存单 = false, 营业日报 = false,
        会员卡充值 = false, 会员卡退卡 = false, 会员卡换卡 = false, 会员计次充值 = false, 会员计次消费 = false, 会员兑换礼品 = false,
       会员兑换储值 = false, 微信订单小票 = false, 会员积分调整 = false, 快速盘点单 = false, 购买PLUS会员 = false, 配送退货单 = false,
       会员卡错冲小票 = false, 报损单 = false, 商品汇总 = false, 包装价签 = false, 水吧贴杯签 = false;

        /// <summary>
        /// Saved as 1 or 0 in PrintBarcodeFlag; the next two flags follow the same pattern.
        /// </summary>
        bool printBarcodeFlag = false;
        bool printBarcodeByImage = false;
        bool printQrcodeFlag = false;
        /// <summary>
        /// Saved into Delay unchanged.
        /// </summary>
        int printDelay = 0;
        /// <summary>
        /// The beep setting is kept as text rather than a bool.
        /// </summary>
        String printerBeep = "关闭";
        /// <summary>
        /// This is a list whose single default element is 2, unlike the plain int line counts
        /// around it.
        /// </summary>
        List<int> printEmptyLines = new List<int> { 2 };
        /// <summary>
        /// Header, back and footer line counts are saved as given.
        /// </summary>
        int printHeaderLines = 2;

        int printBackLines = 0;

        int printFooterLines = 0;

        /// <summary>
        /// The page width and cut type are kept as text, with the width defaulting to "80".
        /// </summary>
        String printPageWidth = "80";
        /// <summary>
        /// Saved as CutType unchanged.
        /// </summary>
        String printCutType = "全切";

        /// <summary>
        /// The checkout and recharge copy counts both start at 1.
        /// </summary>
        int printCheckOutQuantity = 1;

        /// <summary>
        /// Copies saved for the 会员卡充值 ticket; printCheckOutQuantity does the same for 结账单, and
        /// every other ticket gets 1.
        /// </summary>
        int prinRechargeQuantity = 1;


        /// <summary>
        /// This starts as a new PrinterItem, never null.
        /// </summary>
        PrinterItem _printerItem = new PrinterItem();

        /// <summary>
        /// Filled on init from the Android serial service.
        /// </summary>
        IEnumerable<SelectedItem>? serialDeviceList = null;

        /// <summary>
        /// Filled only when SearchUsb runs; the Bluetooth list likewise waits for SearchBluetooth.
        /// </summary>
        IEnumerable<SelectedItem>? usbDeviceList = null;
        IEnumerable<SelectedItem>? bluetoothDeviceList = null;

        /// <summary>
        /// USB and Bluetooth share one saved value, DriverName, while serial has its own,
        /// SerialPort.
        /// </summary>
        string serialDeviceName = "";
        string usbDeviceName = "";

        string bluetoothDeviceName = "";

        /// <summary>
        /// This has three states, and it starts at null rather than false.
        /// </summary>
        bool? bluetoothStatus = null;

        #endregion

        /// <summary>
        /// 小票类型：页面勾选项、保存的单据名（PrintTicketEnum的名称，没有对应成员的按勾选项名保存）
        /// </summary>
        static readonly (string Text, string Ticket)[] TicketTypes =
        {
            ("结账单", nameof(PrintTicketEnum.Sell)), ("交班单", nameof(PrintTicketEnum.ShiftOver)), ("挂单", nameof(PrintTicketEnum.SalesOrder)),
            ("寄存单", nameof(PrintTicketEnum.寄存单)), ("营业日报", "营业日报"), ("会员卡充值", nameof(PrintTicketEnum.会员卡充值)), ("会员卡退卡", nameof(PrintTicketEnum.会员卡退卡)), ("会员卡换卡", nameof(PrintTicketEnum.会员卡换卡)),
            ("会员计次充值", nameof(PrintTicketEnum.会员计次充值)), ("会员计次消费", nameof(PrintTicketEnum.会员计次消费)), ("会员兑换礼品", nameof(PrintTicketEnum.会员兑换礼品)), ("会员兑换储值", nameof(PrintTicketEnum.会员兑换储值)),
            ("微信订单小票", nameof(PrintTicketEnum.TakeoutOrder)), ("会员积分调整", nameof(PrintTicketEnum.会员积分调整)), ("快速盘点单", "快速盘点单"), ("购买PLUS会员", nameof(PrintTicketEnum.购买PLUS会员)),
            ("配送退货单", "配送退货单"), ("会员卡错冲小票", nameof(PrintTicketEnum.会员卡错冲小票)), ("报损单", "报损单"), ("商品汇总", "商品汇总"),
            ("包装价签", nameof(PrintTicketEnum.PackageLabel)), ("水吧贴杯签", nameof(PrintTicketEnum.WaterLabel)),
        };

        /// <summary>
        /// 标签打印机只打标签
        /// </summary>
        static readonly string[] LabelTickets = { "包装价签", "水吧贴杯签" };

        /// <summary>
        /// Builds a new PrinterTicketType on every read to get the LABEL value.
        /// </summary>
        bool IsLabel => selectedPrinterTicketType == new PrinterTicketType().LABEL;

        /// <summary>
        /// Text that is not listed returns false; a new ticket type needs its text here, in
        /// SetTicket and in TicketTypes.
        /// </summary>
        bool GetTicket(string text) => text switch
        {
            "结账单" => 结账单, "交班单" => 交班单, "挂单" => 挂单, "寄存单" => 寄存单, "营业日报" => 营业日报, "会员卡充值" => 会员卡充值,
            "会员卡退卡" => 会员卡退卡, "会员卡换卡" => 会员卡换卡, "会员计次充值" => 会员计次充值, "会员计次消费" => 会员计次消费,
            "会员兑换礼品" => 会员兑换礼品, "会员兑换储值" => 会员兑换储值, "微信订单小票" => 微信订单小票, "会员积分调整" => 会员积分调整,
            "快速盘点单" => 快速盘点单, "购买PLUS会员" => 购买PLUS会员, "配送退货单" => 配送退货单, "会员卡错冲小票" => 会员卡错冲小票,
            "报损单" => 报损单, "商品汇总" => 商品汇总, "包装价签" => 包装价签, "水吧贴杯签" => 水吧贴杯签, _ => false
        };

        /// <summary>
        /// Unknown text changes nothing.
        /// </summary>
        void SetTicket(string text, bool value)
        {
            switch (text)
            {
                case "结账单": 结账单 = value; break;
                case "交班单": 交班单 = value; break;
                case "挂单": 挂单 = value; break;
                case "寄存单": 寄存单 = value; break;
                case "营业日报": 营业日报 = value; break;
                case "会员卡充值": 会员卡充值 = value; break;
                case "会员卡退卡": 会员卡退卡 = value; break;
                case "会员卡换卡": 会员卡换卡 = value; break;
                case "会员计次充值": 会员计次充值 = value; break;
                case "会员计次消费": 会员计次消费 = value; break;
                case "会员兑换礼品": 会员兑换礼品 = value; break;
                case "会员兑换储值": 会员兑换储值 = value; break;
                case "微信订单小票": 微信订单小票 = value; break;
                case "会员积分调整": 会员积分调整 = value; break;
                case "快速盘点单": 快速盘点单 = value; break;
                case "购买PLUS会员": 购买PLUS会员 = value; break;
                case "配送退货单": 配送退货单 = value; break;
                case "会员卡错冲小票": 会员卡错冲小票 = value; break;
                case "报损单": 报损单 = value; break;
                case "商品汇总": 商品汇总 = value; break;
                case "包装价签": 包装价签 = value; break;
                case "水吧贴杯签": 水吧贴杯签 = value; break;
            }
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The value is the bare number; the label adds a degree sign.
            tagRotations = new[] { "0", "90", "180", "270" }.Select(x => new SelectedItem(x, x + "°")).ToList();
            // None is left out so it cannot be picked.
            printerPorts = Enum.GetValues<Printer.PortType>().Where(x => x != Printer.PortType.None).Select(x => new SelectedItem(x.ToString(), x.ToString())).ToList();
            // The default brand comes first, followed by the cached brand list.
            printerBrands = new[] { BusinessDataCache.Cache.PrinterBrand }.Concat(BusinessDataCache.Cache.PrinterBrands ?? new List<PrinterBrand>())
                .Select(x => new SelectedItem(x.BrandName, x.BrandName)).ToList();
            // A new printer starts with the default brand.
            printerBrand = BusinessDataCache.Cache.PrinterBrand.BrandName;
            // Serial ports are listed up front; USB and Bluetooth wait for a search.
            serialDeviceList = GetSerialDevices();
            // Only an edit loads saved values; a new printer keeps the defaults.
            if (!string.IsNullOrEmpty(EditId))
            {
                await Invoke(LoadPrinter);
            }
        }

        /// <summary>
        /// 读取要修改的打印机及它打印的单据
        /// </summary>
        private async Task<bool> LoadPrinter()
        {
            // Get is given a not-found message for an id that is missing.
            _printerItem = await BusinessDataCache.Cache.Get<PrinterItem>(EditId, true, "打印机不存在");
            // All ticket rows of this printer, matched against TicketTypes below.
            var tickets = await BusinessDataCache.Cache.Query<PrinterTicket>(x => x.PrinterId == EditId);
            printerName = _printerItem.Name;
            printerBrand = _printerItem.BrandName;
            // A port text that does not parse leaves the enum's zero value.
            Enum.TryParse(_printerItem.Port, out selectedPrinterPort);
            printerIp = _printerItem.IpAddress;
            serialDeviceName = _printerItem.SerialPort;
            // USB and Bluetooth share DriverName, so both pickers start with it.
            usbDeviceName = bluetoothDeviceName = _printerItem.DriverName;
            printBarcodeFlag = _printerItem.PrintBarcodeFlag == 1;
            printBarcodeByImage = _printerItem.PrintBarcodeByImage == 1;
            printQrcodeFlag = _printerItem.PrintQrcodeFlag == 1;
            printDelay = _printerItem.Delay;
            // Only "不蜂鸣" reads as off; any other stored value shows as on.
            printerBeep = _printerItem.BeepType == "不蜂鸣" ? "关闭" : "开启";
            printHeaderLines = _printerItem.HeaderLines;
            printBackLines = _printerItem.BackLines;
            printFooterLines = _printerItem.FooterLines;
            // Stored as an int and shown as text.
            printPageWidth = _printerItem.PageWidth.ToString();
            printCutType = _printerItem.CutType;
            selectedTagRotation = _printerItem.Rotation;
            // A ticket is ticked when a row with its stored name exists; copies are read only for
            // 结账单 and 会员卡充值.
            foreach (var (text, ticket) in TicketTypes)
            {
                var printerTicket = tickets.FirstOrDefault(x => x.PrintTicket == ticket);
                SetTicket(text, printerTicket != null);
                if (printerTicket != null && text == "结账单") printCheckOutQuantity = printerTicket.Copies;
                if (printerTicket != null && text == "会员卡充值") prinRechargeQuantity = printerTicket.Copies;
            }
            // Any ticked label ticket puts the page in label mode.
            selectedPrinterTicketType = LabelTickets.Any(GetTicket) ? new PrinterTicketType().LABEL : "";
            return true;
        }

        /// <summary>
        /// 本机的串口
        /// </summary>
        private static List<SelectedItem> GetSerialDevices()
        {
            // The as cast gives null when the service is missing or of another type, and that
            // yields an empty list.
            var manager = Android.App.Application.Context.GetSystemService(Android.Content.Context.SerialService) as Android.Hardware.SerialManager;
            return (manager?.GetSerialPorts() ?? Array.Empty<string>()).Select(x => new SelectedItem(x, x)).ToList();
        }

        /// <summary>
        /// 查找USB打印机
        /// </summary>
        private async Task SearchUsb()
        {
            // Replaces any earlier result with the printers attached now.
            usbDeviceList = USBPrinter.GetAllUsbPrinters().Select(x => new SelectedItem(x, x)).ToList();
            if (!usbDeviceList.Any())
            {
                await AlertDialog.ShowErrorMessage("未找到UBS打印机");
            }
        }

        /// <summary>
        /// 查找已配对的蓝牙打印机
        /// </summary>
        private async Task SearchBluetooth()
        {
            // Read fresh on every search.
            bluetoothStatus = BluetoothPrinter.IsBluetoothOpen();
            var names = await BluetoothPrinter.GetAllBluetoothPrinters();
            bluetoothDeviceList = (names ?? new List<string>()).Select(x => new SelectedItem(x, x)).ToList();
            if (!bluetoothDeviceList.Any())
            {
                // When no printers are found, true means Bluetooth is on but none are paired,
                // while false or null shows that Bluetooth is off.
                await AlertDialog.ShowErrorMessage(bluetoothStatus == true ? "未找到蓝牙打印机" : "蓝牙未打开");
            }
        }

        /// <summary>
        /// 保存打印机及它打印的单据（每种单据一行，结账单、会员卡充值按设置的份数）
        /// </summary>
        private async Task Save()
        {
            var saved = await Invoke(async () =>
            {
                // Messages thrown here stop the save before anything is written.
                if (string.IsNullOrWhiteSpace(printerName))
                {
                    throw MessageException.GetException("请输入打印机名称");
                }
                // Only a network port needs an address that parses.
                if (selectedPrinterPort == Printer.PortType.网口 && !System.Net.IPAddress.TryParse(printerIp, out _))
                {
                    throw MessageException.GetException("请输入正确的IP地址");
                }
                // Saves into the loaded or fresh field object, so EditId can take its id
                // afterwards.
                var item = _printerItem;
                // A new printer gets an id and the default ESC/POS command set; an existing one
                // keeps its stored commands.
                if (string.IsNullOrEmpty(item.Id))
                {
                    var command = new EscPosCommand();
                    item.Id = SnowFlakeUtil.GetIdStr();
                    item.InitCommand = command.InitCommand;
                    item.NormalCommand = command.NormalCommand;
                    item.DoubleHeightCommand = command.DoubleHeightCommand;
                    item.DoubleWidthCommand = command.DoubleWidthCommand;
                    item.DoubleWidthHeightCommand = command.DoubleWidthHeightCommand;
                    item.CutPageCommand = command.CutPageCommand;
                    item.CashboxCommand = command.CashboxCommand;
                    item.AlignLeftCommand = command.AlignLeftCommand;
                    item.AlignCenterCommand = command.AlignCenterCommand;
                    item.AlignRightCommand = command.AlignRightCommand;
                    item.BeepCommand = command.BeepCommand;
                    item.FeedBackCommand = command.FeedBackCommand;
                }
                // Falls back to the default brand when the name is not in the brand list, and
                // copies that brand's DynamicLibrary.
                var brand = BusinessDataCache.Cache.PrinterBrands?.FirstOrDefault(x => x.BrandName == printerBrand) ?? BusinessDataCache.Cache.PrinterBrand;
                item.Name = printerName;
                item.BrandName = brand.BrandName;
                item.DynamicLibrary = brand.DynamicLibrary;
                item.Port = selectedPrinterPort.ToString();
                item.PortOrDriver = 0;
                // Only the field that belongs to the chosen port keeps a value; the others are
                // saved empty.
                item.IpAddress = selectedPrinterPort == Printer.PortType.网口 ? printerIp : "";
                item.SerialPort = selectedPrinterPort == Printer.PortType.串口 ? serialDeviceName : "";
                // The baud rate is always saved as 19200.
                item.BaudRate = 19200;
                item.DriverName = selectedPrinterPort == Printer.PortType.USB ? usbDeviceName : selectedPrinterPort == Printer.PortType.蓝牙 ? bluetoothDeviceName : "";
                item.PrintBarcodeFlag = printBarcodeFlag ? 1 : 0;
                item.PrintBarcodeByImage = printBarcodeByImage ? 1 : 0;
                item.PrintQrcodeFlag = printQrcodeFlag ? 1 : 0;
                item.Delay = printDelay;
                item.BeepType = printerBeep == "关闭" ? "不蜂鸣" : "蜂鸣";
                item.HeaderLines = printHeaderLines;
                item.BackLines = printBackLines;
                item.FooterLines = printFooterLines;
                // The width text is converted with ToInt.
                item.PageWidth = printPageWidth.ToInt();
                item.CutType = printCutType;
                item.Rotation = selectedTagRotation;
                // Saves ticked tickets whose label status matches the mode: in receipt mode with
                // 结账单 and 包装价签 ticked, only 结账单 is saved. Each row gets a new id, and copies come
                // from the two quantity fields or default to 1.
                var tickets = TicketTypes.Where(x => GetTicket(x.Text) && LabelTickets.Contains(x.Text) == IsLabel).Select(x => new PrinterTicket
                {
                    Id = SnowFlakeUtil.GetIdStr(),
                    PrinterId = item.Id,
                    PrintTicket = x.Ticket,
                    Copies = x.Text == "结账单" ? printCheckOutQuantity : x.Text == "会员卡充值" ? prinRechargeQuantity : 1,
                }).ToList();
                // Runs in one transaction: the printer is inserted or replaced, its old ticket
                // rows are deleted and the new set is inserted, so the rows always match the
                // ticks.
                await BusinessDataCache.Cache.ExecuteForTran(db =>
                {
                    db.InsertOrReplace(item);
                    db.Execute("DELETE FROM pos_printer_ticket WHERE printerId=?", item.Id);
                    db.InsertAll(tickets);
                });
                // Refreshes the cached printers, then the package-label flag that depends on them.
                await BusinessDataCache.Cache.UpdateCache<PrinterItem>();
                BusinessConsts.RefreshEnablePrintPackageLabel();
                return true;
            });
            if (saved)
            {
                // Later saves on the same page update this printer rather than create another.
                EditId = _printerItem.Id;
                await AlertDialog.ShowConfirm("保存成功", showCancel: false);
            }
        }

        /// <summary>
        /// 打印测试小票（结账单的打印机）
        /// </summary>
        private async Task PrintTestTicket()
        {
            var contents = new List<PrintContent>();
            // Each line is plain text with no row format or bitmap; the font defaults to normal.
            void Line(string text, Printer.FontStyle font = Printer.FontStyle.正常字体) =>
                contents.Add(new PrintContent { Format = Printer.RowFormat.None, Content = new StringBuilder(text), FontStyle = font, BitmapFile = string.Empty });
            // Title line in double width and height.
            Line("打印测试", Printer.FontStyle.倍宽倍高);
            Line($"门店：{BusinessConsts.StoreName}");
            Line($"打印机：{printerName}（{selectedPrinterPort} {printerIp}）");
            Line($"纸宽：{printPageWidth}mm");
            Line($"时间：{DateTime.Now:yyyy-MM-dd HH:mm:ss}");
            Line("打印机工作正常");
            // Sent under the Sell ticket type.
            var result = await PrintHelper.PrintTestTicket(PrintTicketEnum.Sell, contents);
            await ShowPrintResult(result);
        }

        /// <summary>
        /// 打印测试标签（包装价签的打印机），标签模板用设置的包装标签模板
        /// </summary>
        private async Task PrintTestLabel()
        {
            // Reads the package_label_template config; an empty value means none is set.
            var template = BusinessDataCache.Cache.GlobalConfigStringValue("package_label_template");
            // A set template is parsed from JSON; otherwise the built-in 40×30 test template is
            // used.
            var surface = string.IsNullOrEmpty(template) ? TestLabelTemplate() : JsonUtils.Deserialize<PrintLabelTemplate>(template);
            // Fixed sample values fill the template fields.
            var item = new OrderItem
            {
                TradeNo = "0000000000", OrderNo = 1, BarCode = "6900000000011", ProductName = "测试商品", SpecName = "标准",
                ProductUnitName = "个", BrandName = "", Quantity = 1, Price = 1m, TotalReceivableAmonut = 1m,
            };
            var result = await PrintHelper.PrintTestLabel(PrintTicketEnum.PackageLabel, item, surface);
            await ShowPrintResult(result);
        }

        /// <summary>
        /// 没有设置包装标签模板时的测试模板（40×30mm：品名、价格、条码）
        /// </summary>
        private static PrintLabelTemplate TestLabelTemplate()
        {
            // One label per row, 40 by 30, with the name, price and barcode fields stacked at Y 0,
            // 6 and 12.
            return new PrintLabelTemplate
            {
                Control = new PrinterControl { LabelColumnNum = 1, LabelRowLength = 2, BqWidth = 40, BqHeight = 30, BarcodeLineWidth = 2, BarcodeHeight = 8, LeftPadding = 2, TopPadding = 2 },
                ContentList = new List<PrinterContent>
                {
                    new PrinterContent { X = 0, Y = 0, FontSize = 1, Rotation = "0", Name = "品名", Text = "#品名#", PrintFlag = true },
                    new PrinterContent { X = 0, Y = 6, FontSize = 1, Rotation = "0", Name = "价格", Text = "价格:#价格#", PrintFlag = true },
                    new PrinterContent { X = 0, Y = 12, FontSize = 1, Rotation = "0", Name = "条形码", Text = "#条形码#", PrintFlag = true },
                },
            };
        }

        private async Task ShowPrintResult(Tuple<bool, string> result)
        {
            // Item1 tells success; Item2 carries the failure text, with a generic message when it
            // is null.
            if (result.Item1)
            {
                await AlertDialog.ShowConfirm("已发送到打印机", showCancel: false);
            }
            else
            {
                await AlertDialog.ShowErrorMessage(result.Item2 ?? "打印失败");
            }
        }
    }

}
