// Stand-in for Android's android.hardware.SerialPort: an open serial port, read and written as bytes.
// Only SerialManager.OpenSerialPort makes one, and no port is attached here.
namespace Android.Hardware
{
    public class SerialPort : Java.Lang.Object
    {
        private readonly Stream _stream;

        internal SerialPort(string name, Stream stream)
        {
            Name = name;
            _stream = stream;
        }

        public string Name { get; }

        /// <summary>
        /// Reads what has arrived into buffer; returns the number of bytes read.
        /// </summary>
        public int Read(byte[] buffer)
        {
            return _stream.Read(buffer, 0, buffer.Length);
        }

        public void Write(byte[] buffer, int length)
        {
            _stream.Write(buffer, 0, length);
            _stream.Flush();
        }

        public void Close()
        {
            _stream.Dispose();
        }
    }
}
