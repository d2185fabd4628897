// Stand-in for Mono.Android's Android.Content.Context: the members the apps call.
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public class Context
    {
        /// <summary>
        /// The process-wide context.
        /// </summary>
        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public virtual string PackageName => Microsoft.Maui.ApplicationModel.AppInfo.PackageName;

        public virtual Resources Resources { get; } = new Resources();

        /// <summary>
        /// Starts the activity the intent names. No other app is installed here, so nothing starts.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
        }

        /// <summary>
        /// Name of the serial port service (SerialManager).
        /// </summary>
        public const string SerialService = "serial";

        private static readonly Android.Hardware.SerialManager serialManager = new Android.Hardware.SerialManager();

        /// <summary>
        /// Name of the USB service (UsbManager).
        /// </summary>
        public const string UsbService = "usb";

        private static readonly Android.Hardware.Usb.UsbManager usbManager = new Android.Hardware.Usb.UsbManager();

        /// <summary>
        /// Name of the Bluetooth service (BluetoothManager).
        /// </summary>
        public const string BluetoothService = "bluetooth";

        private static readonly Android.Bluetooth.BluetoothManager bluetoothManager = new Android.Bluetooth.BluetoothManager();

        /// <summary>
        /// The system service of that name; null for a service this device lacks.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case SerialService:
                    return serialManager;
                case UsbService:
                    return usbManager;
                case BluetoothService:
                    return bluetoothManager;
                default:
                    return null;
            }
        }

        private static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new();

        /// <summary>
        /// Registers receiver for the broadcasts filter takes. The system sends none here (no device
        /// comes or goes), so it is only kept until UnregisterReceiver.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
            {
                receivers.Add((receiver, filter));
            }
            return null;
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, ReceiverFlags flags)
        {
            return RegisterReceiver(receiver, filter);
        }

        /// <summary>
        /// Forgets receiver; like Android, throws when it was not registered.
        /// </summary>
        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                if (receivers.RemoveAll(o => o.Receiver == receiver) == 0)
                {
                    throw new Java.Lang.IllegalArgumentException($"Receiver not registered: {receiver}");
                }
            }
        }
    }
}
