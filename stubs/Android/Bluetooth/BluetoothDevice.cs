// Stand-in for Mono.Android's Android.Bluetooth.BluetoothDevice: a paired remote device. Only
// BluetoothAdapter.BondedDevices hands them out, and it is empty here.
using Java.Util;

namespace Android.Bluetooth
{
    public sealed class BluetoothDevice : Java.Lang.Object
    {
        internal BluetoothDevice(string name, string address)
        {
            Name = name;
            Address = address;
        }

        public string Name { get; }

        public string Address { get; }

        /// <summary>
        /// An RFCOMM socket to the device's service with that UUID, not yet connected.
        /// </summary>
        public BluetoothSocket CreateRfcommSocketToServiceRecord(UUID uuid)
        {
            return new BluetoothSocket(this, uuid);
        }

        public override string ToString() => Address;
    }
}
