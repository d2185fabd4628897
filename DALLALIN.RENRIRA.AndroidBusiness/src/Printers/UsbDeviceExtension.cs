/*
 * Builds a device signature from the USB vendor and product IDs.
 */
using Android.Hardware.Usb;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// USB设备扩展
    /// </summary>
    public static class UsbDeviceExtension
    {
        /// <summary>
        /// 设备标识：厂商ID_产品ID（十六进制），同一型号的设备重新插拔后不变
        /// </summary>
        public static string GetDeviceSign(this UsbDevice device)
        {
            // IDs 0x12AB and 0x34 give "12AB_0034", because X4 pads each ID to four uppercase hex
            // digits.
            return $"{device.VendorId:X4}_{device.ProductId:X4}";
        }
    }
}
