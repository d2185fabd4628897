// Stand-in for Mono.Android's Android.Hardware.Usb.UsbInterface: one interface of a USB device,
// its class and its endpoints.
namespace Android.Hardware.Usb
{
    public class UsbInterface : Java.Lang.Object
    {
        private readonly UsbEndpoint[] _endpoints;

        internal UsbInterface(UsbClass interfaceClass, params UsbEndpoint[] endpoints)
        {
            InterfaceClass = interfaceClass;
            _endpoints = endpoints;
        }

        public UsbClass InterfaceClass { get; }

        public int EndpointCount => _endpoints.Length;

        public UsbEndpoint GetEndpoint(int index) => _endpoints[index];
    }
}
