/*
 * Writes text or bytes to a serial port whose SerialPort object is created lazily by Connect and
 * reused between calls. Strings are encoded as GBK. The close argument defaults to false here, so
 * the port stays open after printing unless the caller asks for it to close.
 */
using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidBusiness;

public class SerialPortPrinter : Printer
{
    private SerialPort? _serialPort;
    private string _portName;
    private int _baudrate;
    public SerialPortPrinter(string portName, int baudrate)
    {
        _portName = portName;
        _baudrate = baudrate;
    }

    public async override Task Print(List<string> msgs, bool close = false)
    {
        Connect();
        if (!_serialPort.IsOpen)
        {
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                _ = ObjectExtend.TryParseDoubleForIdiom(14, out double toastTextSize);
                await CommunityToolkit.Maui.Alerts.Toast.Make("未能连接到串口:" + _portName, CommunityToolkit.Maui.Core.ToastDuration.Long, toastTextSize).Show();
            });
            return;
        }

        foreach (var msg in msgs)
        {
            await Write(msg);
        }

        if (close)
            Close();
    }

    public async override Task Print(List<byte[]> msgs, bool close = false)
    {
        Connect();
        // Unlike the string overload, which shows a toast and returns, this overload also throws
        // MessageException when the port is not open.
        if (!_serialPort.IsOpen)
        {
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                _ = ObjectExtend.TryParseDoubleForIdiom(14, out double toastTextSize);
                await CommunityToolkit.Maui.Alerts.Toast.Make("未能连接到串口:" + _portName, CommunityToolkit.Maui.Core.ToastDuration.Long, toastTextSize).Show();
            });
            throw new MessageException("未能连接到串口:" + _portName);
        }

        foreach (var msg in msgs)
        {
            await Write(msg);
        }

        if (close)
            Close();
    }

    public override void Close()
    {
        // Only an open port is closed and released; a port that never opened stays assigned until
        // Connect disposes of it and replaces it.
        if (_serialPort != null && _serialPort.IsOpen)
        {
            _serialPort.Close();
            _serialPort.Dispose();
            _serialPort = null;
        }
    }

    private void Connect()
    {
        // A missing or not-open port is disposed and replaced with a new SerialPort built from the
        // stored name and baud rate. A constructor failure is logged and rethrown as
        // MessageException, so Print never reaches its IsOpen check.
        if (_serialPort == null || !_serialPort.IsOpen)
        {
            try
            {
                if (_serialPort != null)
                {
                    _serialPort.Dispose();
                    _serialPort = null;
                }
                _serialPort = new SerialPort(_portName, _baudrate);
            }
            catch (Exception ex)
            {
                LogUtil.Error("无法连接串口", ex);
                throw new MessageException($"无法连接接口{_portName}");
            }

        }
    }

    private async Task Write(string msg)
    {
        byte[] bytes = System.Text.Encoding.GetEncoding("GBK").GetBytes(msg);
        await Write(bytes);
    }

    private Task Write(byte[] bytes)
    {
        // All bytes.Length bytes are written only when the port reports open; otherwise the
        // message is dropped without an error.
        if (_serialPort.IsOpen)
        {
            _serialPort.Write(bytes, bytes.Length);
        }
        return Task.CompletedTask;
    }
}
