// Stand-in for Mono.Android's Android.Bluetooth.BluetoothClass: the class of a Bluetooth device
// (the POS client imports its nested constants; no device is attached here).
namespace Android.Bluetooth
{
    public class BluetoothClass : Java.Lang.Object
    {
    }
}
