using Android.Bluetooth;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using Printer = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Collections.Generic;
using static Android.Bluetooth.BluetoothClass;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.PriceTicket
{
    [Route("/priceticket-setting")]
    public class PriceTicketSetting : BasePage
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
        List<SelectedItem> printerBrands = new List<SelectedItem>();

        string printerBrand = "";

        List<SelectedItem> printerPorts = new List<SelectedItem>();

        /// <summary>
        /// The port type starts as Serial, and separate device-name fields exist for the serial,
        /// USB and Bluetooth cases.
        /// </summary>
        Printer.PortType selectedPrinterPort = Printer.PortType.串口;

        List<SelectedItem> bqxzes = new List<SelectedItem>();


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

        bool weightJinPrice = false;

        string weightJinPriceUnit = "jin";

        string printerIp = "";
        string deviceName = string.Empty;

        int blackH = 0;

        int blackGoPageLength = 0;

        int density = 15;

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


           }
}
