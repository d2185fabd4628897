// Stand-in for Mono.Android's Android.Hardware.Usb.UsbDeviceConnection: an opened USB device.
// UsbManager.OpenDevice never opens one here (no device is attached), so none is ever made.
namespace Android.Hardware.Usb
{
    public class UsbDeviceConnection : Java.Lang.Object
    {
        private UsbDeviceConnection()
        {
        }

        public bool ClaimInterface(UsbInterface intf, bool force)
        {
            return false;
        }

        public bool ReleaseInterface(UsbInterface intf)
        {
            return false;
        }

        /// <summary>
        /// Sends or receives length bytes on the endpoint; the number of bytes moved, or -1 on failure.
        /// </summary>
        public Task<int> BulkTransferAsync(UsbEndpoint endpoint, byte[] buffer, int length, int timeout)
        {
            return Task.FromResult(-1);
        }

        public void Close()
        {
        }
    }
}
