/*
 * Edits the single price-label printer, which is stored as JSON in the PRICE_LABEL_PRINTER config
 * of the print option group. OnInitializedAsync builds the option lists, copies any saved printer
 * into the fields and lists attached USB and paired Bluetooth printers. Save picks the device name
 * for the chosen port, puts connection values into Data and print values into ConfigData under
 * string keys, then serializes and saves. The keys Save writes must match those read on load, or a
 * saved value comes back as its default.
 */
using Android.Bluetooth;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.TicketSetting;
using Printer = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidCommon.Helpers;
using System.Collections.Generic;
using static Android.Bluetooth.BluetoothClass;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.PriceTicket
{
    [Route("/priceticket-setting")]
    public partial class PriceTicketSetting : BasePage
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
        [Inject]
        private NavigationManager navigationManager { get; set; }
        List<SelectedItem> printerBrands = new List<SelectedItem>();

        /// <summary>
        /// Set to the first brand on load unless a saved printer supplies one.
        /// </summary>
        string printerBrand = "";

        List<SelectedItem> printerPorts = new List<SelectedItem>();

        /// <summary>
        /// The port type starts as Serial, and separate device-name fields exist for the serial,
        /// USB and Bluetooth cases.
        /// </summary>
        Printer.PortType selectedPrinterPort = Printer.PortType.串口;

        List<SelectedItem> bqxzes = new List<SelectedItem>();


        /// <summary>
        /// Degrees from the list 0, 90, 180, 270.
        /// </summary>
        int bqxz = 0;

        List<SelectedItem> barcodeFormats = new List<SelectedItem>();

        /// <summary>
        /// The EAN-8 format encodes 8 digits and the EAN-13 format encodes 13.
        /// </summary>
        ZXing.BarcodeFormat barcodeFormat8 = ZXing.BarcodeFormat.EAN_8;
        ZXing.BarcodeFormat barcodeFormat13 = ZXing.BarcodeFormat.EAN_13;

        /// <summary>
        /// This starts as EAN-13, the same value as barcodeFormat13.
        /// </summary>
        ZXing.BarcodeFormat barcodeFormat = ZXing.BarcodeFormat.EAN_13;

        /// <summary>
        /// Stored as "1" or "0" under weight_jin_price.
        /// </summary>
        bool weightJinPrice = false;

        string weightJinPriceUnit = "jin";

        string printerIp = "";
        string deviceName = string.Empty;

        int blackH = 0;

        int blackGoPageLength = 0;

        /// <summary>
        /// Default density, used when the saved value is missing or does not parse.
        /// </summary>
        int density = 15;

        /// <summary>
        /// Dots per millimetre, not dpi; Save converts it through dpis.
        /// </summary>
        int printerDpi = 8;

        /// <summary>
        /// The serial line speed defaults to 19200 baud.
        /// </summary>
        int baud = 19200;

        /// <summary>
        /// These device lists are nullable and start null, so callers must handle null as well as
        /// an empty sequence.
        /// </summary>
        IEnumerable<SelectedItem>? serialDeviceList = null;

        IEnumerable<SelectedItem>? usbDeviceList = null;
        IEnumerable<SelectedItem>? bluetoothDeviceList = null;

        string serialDeviceName = "";
        string usbDeviceName = "";

        string bluetoothDeviceName = "";

        /// <summary>
        /// This has three states, and it starts at null, which must be treated apart from false.
        /// </summary>
        bool? bluetoothStatus = null;

        string message;

        /// <summary>
        /// 打印机分辨率：每毫米点数对应的dpi
        /// </summary>
        static readonly Dictionary<int, int> dpis = new Dictionary<int, int> { { 8, 203 }, { 12, 300 }, { 24, 600 } };

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The first entry is the default brand.
            printerBrands = new List<SelectedItem> { new("TSC", "TSC"), new("通用", "通用(TSC指令)") };
            // A network (网口) port has no device name and uses printerIp instead.
            printerPorts = new[] { Printer.PortType.串口, Printer.PortType.网口, Printer.PortType.USB, Printer.PortType.蓝牙 }.Select(o => new SelectedItem(o.ToString(), o.ToString())).ToList();
            // The values are the plain numbers; the degree sign appears only in the label.
            bqxzes = new[] { 0, 90, 180, 270 }.Select(o => new SelectedItem(o.ToString(), $"{o}°")).ToList();
            barcodeFormats = new[] { ZXing.BarcodeFormat.EAN_13, ZXing.BarcodeFormat.EAN_8, ZXing.BarcodeFormat.CODE_128, ZXing.BarcodeFormat.CODE_39, ZXing.BarcodeFormat.CODE_93, ZXing.BarcodeFormat.CODABAR, ZXing.BarcodeFormat.UPC_A, ZXing.BarcodeFormat.UPC_E }
                .Select(o => new SelectedItem(o.ToString(), o.ToString())).ToList();
            printerBrand = printerBrands[0].Value;
            // Null when no price-label printer has been saved, in which case the field defaults
            // stay.
            var printer = PrintHelper.GetPriceTicketPrinterObject(false);
            if (printer != null)
            {
                printerBrand = printer.BrandName;
                selectedPrinterPort = printer.PortType;
                bqxz = printer.Bqxz;
                // When a parse fails, TryParse writes the enum's zero value into the field, not
                // the initializer.
                Enum.TryParse(printer.BarcodeFormat, out barcodeFormat);
                Enum.TryParse(printer.BarcodeFormat8, out barcodeFormat8);
                Enum.TryParse(printer.BarcodeFormat13, out barcodeFormat13);
                // Converts the stored dpi back to dots per millimetre for the picker.
                printerDpi = DpiUtils.getOneMmPointInt(printer.Dpi);
                printerIp = printer.Data.GetValueOrDefault("ip") ?? "";
                deviceName = printer.Data.GetValueOrDefault("device") ?? "";
                // ToInt falls back to the current value, so a missing baud keeps 19200.
                baud = printer.Data.GetValueOrDefault("baud").ToInt(baud);
                // Only the exact text "1" turns the flag on.
                weightJinPrice = printer.ConfigData.GetValueOrDefault("weight_jin_price") == "1";
                weightJinPriceUnit = printer.ConfigData.GetValueOrDefault("weight_jin_price_unit") ?? weightJinPriceUnit;
                density = printer.ConfigData.GetValueOrDefault("density").ToInt(density);
                blackH = printer.ConfigData.GetValueOrDefault("black_h").ToInt(blackH);
                blackGoPageLength = printer.ConfigData.GetValueOrDefault("black_go_page_length").ToInt(blackGoPageLength);
                // One saved device name prefills all three pickers, so whichever port is shown
                // starts with it.
                serialDeviceName = usbDeviceName = bluetoothDeviceName = deviceName;
            }
            // 串口设备没有可列出的来源；USB与蓝牙列出已连接、已配对的打印机
            serialDeviceList = new List<SelectedItem>();
            // Rebuilt each time the page opens.
            usbDeviceList = USBPrinter.GetAllUsbPrinters().Select(o => new SelectedItem(o, o)).ToList();
            bluetoothStatus = BluetoothPrinter.IsBluetoothOpen();
            // Stays null when no list comes back, which the field's nullable type allows.
            bluetoothDeviceList = (await BluetoothPrinter.GetAllBluetoothPrinters())?.Select(o => new SelectedItem(o, o)).ToList();
        }

        /// <summary>
        /// 保存价签打印机（price_label_printer）
        /// </summary>
        async Task Save()
        {
            // A network port has no device, so its name is saved empty.
            deviceName = selectedPrinterPort switch
            {
                Printer.PortType.串口 => serialDeviceName,
                Printer.PortType.USB => usbDeviceName,
                Printer.PortType.蓝牙 => bluetoothDeviceName,
                _ => "",
            };
            // Dpi is looked up in dpis by dots per millimetre: 12 gives 300, and a value outside
            // the table gives Define.DefaultDpi.
            var printer = new TicketForPricePrintItem.PriceTicketPrinterObject
            {
                Name = "价签打印机",
                BrandName = printerBrand,
                PortType = selectedPrinterPort,
                Dpi = dpis.GetValueOrDefault(printerDpi, Define.DefaultDpi),
                Bqxz = bqxz,
                BarcodeFormat = barcodeFormat.ToString(),
                BarcodeFormat8 = barcodeFormat8.ToString(),
                BarcodeFormat13 = barcodeFormat13.ToString(),
            };
            // Numbers and flags are stored as text, the same form the load reads back with ToInt
            // and == "1".
            printer.Data["ip"] = printerIp;
            printer.Data["device"] = deviceName;
            printer.Data["baud"] = baud.ToString();
            printer.ConfigData["weight_jin_price"] = weightJinPrice ? "1" : "0";
            printer.ConfigData["weight_jin_price_unit"] = weightJinPriceUnit;
            printer.ConfigData["density"] = density.ToString();
            printer.ConfigData["black_h"] = blackH.ToString();
            printer.ConfigData["black_go_page_length"] = blackGoPageLength.ToString();
            var config = BusinessDataCache.Cache.BuildConfigValue(BusinessConsts.GROUP_PRINT_OPTION_PARAMETER, BusinessConsts.PRICE_LABEL_PRINTER, Newtonsoft.Json.JsonConvert.SerializeObject(printer));
            // SaveConfig reports success as a bool, which picks the message.
            message = await SettingBusiness.Instance.SaveConfig(config) ? "打印设置已保存" : "打印设置保存失败";
        }
    }
}
