// Stand-in for Mono.Android's Android.Bluetooth.BluetoothAdapter: the device's Bluetooth radio and
// the devices paired with it. The radio is off here and no device is paired.
namespace Android.Bluetooth
{
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        private BluetoothAdapter()
        {
        }

        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        public bool IsEnabled => false;

        /// <summary>
        /// The paired (bonded) devices: none.
        /// </summary>
        public ICollection<BluetoothDevice> BondedDevices { get; } = new List<BluetoothDevice>();
    }
}
