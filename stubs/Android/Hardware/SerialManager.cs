// Stand-in for Android's android.hardware.SerialManager (the system "serial" service): lists and opens the
// device's serial ports. No serial port is attached here: the list is empty and opening fails.
namespace Android.Hardware
{
    public class SerialManager : Java.Lang.Object
    {
        /// <summary>
        /// The names of the serial ports the device has: none.
        /// </summary>
        public string[] GetSerialPorts()
        {
            return Array.Empty<string>();
        }

        /// <summary>
        /// Opens the named port at the given speed. Only ports in GetSerialPorts can be opened.
        /// </summary>
        public SerialPort OpenSerialPort(string name, int speed)
        {
            if (!GetSerialPorts().Contains(name))
            {
                throw new Java.IO.IOException($"Could not open serial port {name}");
            }
            return new SerialPort(name, Stream.Null);
        }
    }
}
