// Stand-in for Mono.Android's Android.Hardware.Usb.UsbDevice: one attached USB device and its
// interfaces. Only UsbManager.DeviceList hands them out, and it is empty here.
namespace Android.Hardware.Usb
{
    public class UsbDevice : Java.Lang.Object
    {
        private readonly UsbInterface[] _interfaces;

        internal UsbDevice(string deviceName, int vendorId, int productId, string manufacturerName, string productName, params UsbInterface[] interfaces)
        {
            DeviceName = deviceName;
            VendorId = vendorId;
            ProductId = productId;
            ManufacturerName = manufacturerName;
            ProductName = productName;
            _interfaces = interfaces;
        }

        public string DeviceName { get; }

        public int VendorId { get; }

        public int ProductId { get; }

        public string ManufacturerName { get; }

        public string ProductName { get; }

        public int InterfaceCount => _interfaces.Length;

        public UsbInterface GetInterface(int index) => _interfaces[index];
    }
}
