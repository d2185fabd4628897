// Stand-in for Mono.Android's Android.Hardware.Usb.UsbEndpoint: one endpoint of a USB interface,
// its transfer type, direction and packet size.
namespace Android.Hardware.Usb
{
    public class UsbEndpoint : Java.Lang.Object
    {
        internal UsbEndpoint(UsbAddressing type, UsbAddressing direction, int maxPacketSize)
        {
            Type = type;
            Direction = direction;
            MaxPacketSize = maxPacketSize;
        }

        public UsbAddressing Type { get; }

        public UsbAddressing Direction { get; }

        public int MaxPacketSize { get; }
    }
}
