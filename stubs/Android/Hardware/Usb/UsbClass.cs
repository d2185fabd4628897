// Stand-in for Mono.Android's Android.Hardware.Usb.UsbClass: USB interface classes (UsbConstants.USB_CLASS_*).
namespace Android.Hardware.Usb
{
    public enum UsbClass
    {
        Hid = 3,
        Printer = 7,
        ClassPrinter = 7
    }
}
