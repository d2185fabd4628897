// Stand-in for Mono.Android's Android.Bluetooth.BluetoothManager (the system "bluetooth" service):
// gives the device's Bluetooth adapter.
namespace Android.Bluetooth
{
    public class BluetoothManager : Java.Lang.Object
    {
        public BluetoothAdapter Adapter => BluetoothAdapter.DefaultAdapter;
    }
}
