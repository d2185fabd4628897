// Stand-in for Mono.Android's Android.Hardware.Usb.UsbAddressing: endpoint transfer types and
// directions (UsbConstants.USB_ENDPOINT_XFER_* and USB_DIR_*).
namespace Android.Hardware.Usb
{
    public enum UsbAddressing
    {
        Out = 0,
        XferBulk = 2,
        In = 128
    }
}
