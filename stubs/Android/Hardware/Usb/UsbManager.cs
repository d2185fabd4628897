// Stand-in for Mono.Android's Android.Hardware.Usb.UsbManager (the system "usb" service): the USB
// devices attached, their permissions and opening them. No USB device is attached here: the list is
// empty, no permission is held and opening fails.
using Android.App;

namespace Android.Hardware.Usb
{
    public class UsbManager : Java.Lang.Object
    {
        public const string ActionUsbDeviceAttached = "android.hardware.usb.action.USB_DEVICE_ATTACHED";

        public const string ActionUsbDeviceDetached = "android.hardware.usb.action.USB_DEVICE_DETACHED";

        public const string ExtraDevice = "device";

        public const string ExtraPermissionGranted = "permission";

        /// <summary>
        /// The attached devices by device name: none.
        /// </summary>
        public IDictionary<string, UsbDevice> DeviceList { get; } = new Dictionary<string, UsbDevice>();

        /// <summary>
        /// Whether the app may open the device; only an attached device can be granted.
        /// </summary>
        public bool HasPermission(UsbDevice device)
        {
            return false;
        }

        /// <summary>
        /// Asks the user to grant the device; the answer comes back through pi. With no device
        /// attached there is nothing to ask for, so no answer comes.
        /// </summary>
        public void RequestPermission(UsbDevice device, PendingIntent pi)
        {
        }

        /// <summary>
        /// Opens the device for transfers; null when it cannot be opened, as for any device here.
        /// </summary>
        public UsbDeviceConnection OpenDevice(UsbDevice device)
        {
            return null;
        }
    }
}
