// Stand-in for Mono.Android's Android.Bluetooth.BluetoothSocket: an RFCOMM connection to a remote
// device. There is no Bluetooth radio here, so connecting fails with an IOException.
using Java.Util;

namespace Android.Bluetooth
{
    public sealed class BluetoothSocket : Java.Lang.Object
    {
        internal BluetoothSocket(BluetoothDevice device, UUID uuid)
        {
            RemoteDevice = device;
            Uuid = uuid;
        }

        public BluetoothDevice RemoteDevice { get; }

        public UUID Uuid { get; }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// The stream written to the remote device once connected.
        /// </summary>
        public Stream OutputStream { get; private set; }

        public Task ConnectAsync()
        {
            return Task.FromException(new Java.IO.IOException($"read failed, socket might closed or timeout: {RemoteDevice}"));
        }

        public void Close()
        {
            IsConnected = false;
            OutputStream = null;
        }
    }
}
