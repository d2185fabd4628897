/*
 * Prints to a network printer through a TcpSocketAsynchClient built once per instance from the
 * given address and port. Each Print connects, writes every message (strings as GBK bytes), and
 * closes the connection in finally, whatever the close argument says. A failed connection ends the
 * call without writing anything.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidBusiness;

public class NetPrinter : Printer
{
    private TcpSocketAsynchClient _socket;
    private string _ip;
    private int _port;
    public NetPrinter(string ip, int port)
    {
        _ip = ip;
        _port = port;
        // A blank address queues a toast and then throws MessageException, so no instance is
        // created; PrinterFactory.GetPrinter catches this and returns null.
        if (string.IsNullOrWhiteSpace(_ip))
        {
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                _ = ObjectExtend.TryParseDoubleForIdiom(14, out double toastTextSize);
                await CommunityToolkit.Maui.Alerts.Toast.Make("ip地址不能为空！", CommunityToolkit.Maui.Core.ToastDuration.Long, toastTextSize).Show();
            });
            throw new MessageException("ip地址不能为空！");
        }
        _socket = new TcpSocketAsynchClient(_ip, _port);


    }
    public async override Task Print(List<string> msgs, bool close = true)
    {
        _socket.Connect(5000);
        // The string overload reports a failed connection with a toast; the byte overload below
        // only logs it.
        if (!_socket.Connected)
        {
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                _ = ObjectExtend.TryParseDoubleForIdiom(14, out double toastTextSize);
                await CommunityToolkit.Maui.Alerts.Toast.Make("未能连接到打印机:" + _ip, CommunityToolkit.Maui.Core.ToastDuration.Long, toastTextSize).Show();
            });
            return;
        }

        try
        {
            foreach (var msg in msgs)
            {
                await Write(msg);
            }
            return;
        }
        catch (Exception ex)
        {
            LogUtil.Error(ex, "网络打印出错");
        }
        finally
        {
            Close();
        }
    }
    public async override Task Print(List<byte[]> msgs, bool close = true)
    {
        _socket.Connect(5000);
        if (!_socket.Connected)
        {
            LogUtil.Error("未能连接到打印机");
            return;
        }
        try
        {
            foreach (var msg in msgs)
            {
                await Write(msg);
            }
            return;
        }
        catch (Exception ex)
        {
            LogUtil.Error(ex, "网络打印出错");
        }
        finally
        {
            Close();
        }
    }

    public override void Close()
    {
        // Exceptions from closing the client are logged and not rethrown, so the finally blocks in
        // Print do not throw them.
        if (_socket != null)
        {
            try
            {
                _socket.Close();
            }
            catch (Exception ex)
            {
                LogUtil.Error("关闭打印机网络连接失败", ex);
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
        // Nothing is sent once the client reports it is disconnected, so a connection dropped
        // partway through the loop silently skips the remaining messages.
        if (_socket.Connected)
        {
            _socket.Send(bytes, 5000);
        }
        return Task.CompletedTask;
    }
}
