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

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/edit-printer")]
    [Route("/edit-printer/{EditId}")]
    public class EditPrinter : BasePage
    {
        #region Fields
        [Parameter]
        public String? EditId { get; set; }

        [Inject]

        private NavigationManager navigationManager { get; set; }

        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
       

        List<SelectedItem> tagRotations = new List<SelectedItem>();

        /// <summary>
        /// The rotation is kept as text, with "90" as the default.
        /// </summary>
        String selectedTagRotation = "90";

        /// <summary>
        /// There is one entry, whose value comes from the LABEL member of a new PrinterTicketType
        /// instance.
        /// </summary>
        List<SelectedItem> printerTicketType = new List<SelectedItem> { new SelectedItem("标签打印机", new PrinterTicketType().LABEL) };

        String selectedPrinterTicketType = "";


        List<SelectedItem> printerPorts = new List<SelectedItem>();

        Printer.PortType selectedPrinterPort = Printer.PortType.串口;

        String printerName = "";
        String printerIp = "";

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

        bool printBarcodeFlag = false;
        bool printBarcodeByImage = false;
        bool printQrcodeFlag = false;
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
        int printHeaderLines = 2;

        int printBackLines = 0;

        int printFooterLines = 0;

        /// <summary>
        /// The page width and cut type are kept as text, with the width defaulting to "80".
        /// </summary>
        String printPageWidth = "80";
        String printCutType = "全切";

        /// <summary>
        /// The checkout and recharge copy counts both start at 1.
        /// </summary>
        int printCheckOutQuantity = 1;

        int prinRechargeQuantity = 1;


        /// <summary>
        /// This starts as a new PrinterItem, never null.
        /// </summary>
        PrinterItem _printerItem = new PrinterItem();

        IEnumerable<SelectedItem>? serialDeviceList = null;

        IEnumerable<SelectedItem>? usbDeviceList = null;
        IEnumerable<SelectedItem>? bluetoothDeviceList = null;

        string serialDeviceName = "";
        string usbDeviceName = "";

        string bluetoothDeviceName = "";

        /// <summary>
        /// This has three states, and it starts at null rather than false.
        /// </summary>
        bool? bluetoothStatus = null;

        #endregion
    }

}
