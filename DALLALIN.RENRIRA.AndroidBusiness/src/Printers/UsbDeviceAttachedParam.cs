/*
 * Carries the type and the GetDeviceSign value of a USB device that was just attached.
 */
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness.Printers
{
    public class UsbDeviceAttachedParam
    {
        public UsbDeviceType DeviceType { get; set; }

        public string DeviceSign { get; set; } = null!;
    }
}
