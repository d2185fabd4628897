/*
 * Static hub that connects USB attach events to the printer and HID initialisers. Register stores
 * both callbacks, subscribes the shared receiver and initialises the HID scan box once straight
 * away. After that, the receiver calls RegisterUsbDevice, which routes each attach by its device
 * type.
 */
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness.Printers
{
    /// <summary>
    /// USB设备管理者
    /// </summary>
    public class UsbDeviceManager
    {
        /// <summary>
        /// USB设备插拔广播
        /// </summary>
        private static UsbDeviceBroadcastReceiver usbReceiver = new UsbDeviceBroadcastReceiver(RegisterUsbDevice);

        /// <summary>
        /// 设备插拔回调
        /// </summary>
        private static Action<UsbDeviceAttachedParam>? callBackForPrinter;
        private static Action<UsbDeviceAttachedParam>? callBackForHid;

        /// <summary>
        /// 注册打印机USB监听广播
        /// </summary>
        public static void Register()
        {
            // The callbacks are set before the receiver starts, because RegisterUsbDevice drops
            // any event whose callback is still null.
            callBackForPrinter = PrinterFactory.UsbInitPrinter;
            callBackForHid = UsbHidFactory.UsbHibInit;
            usbReceiver.Register();
            // Initialises the HID box without waiting for an attach broadcast, so a device plugged
            // in before startup is found; UsbScanBox locates it by enumerating attached devices.
            UsbHidFactory.UsbHibInit(new UsbDeviceAttachedParam() { DeviceSign = string.Empty,DeviceType= UsbDeviceType.Hid, });
        }

        /// <summary>
        /// 取消注册USB监听广播
        /// </summary>
        public static void UnRegister()
        {
            // Clearing the callbacks makes RegisterUsbDevice ignore any broadcast that still
            // arrives.
            callBackForPrinter = null;
            callBackForHid = null;
            usbReceiver.UnRegister();
        }

        /// <summary>
        /// 连接usb
        /// </summary>
        private static void RegisterUsbDevice(UsbDeviceAttachedParam param)
        {
            if (param.DeviceType == UsbDeviceType.Printer)
            {
                callBackForPrinter?.Invoke(param);
            }
            else if (param.DeviceType == UsbDeviceType.Hid)
            {
                callBackForHid?.Invoke(param);
            }

        }
    }
}
