/*
 * Sends text or raw bytes to a paired Bluetooth device over an RFCOMM socket. The constructor
 * looks the device up by name among the adapter's bonded devices. Each Print call then connects
 * lazily through Connect, which checks the runtime Bluetooth permission before opening the socket,
 * and writes every message synchronously to the socket's output stream. Strings are encoded as GBK
 * before writing. Failures to find or reach the device are reported with a long toast posted to
 * the main thread rather than thrown.
 */
using Android.Bluetooth;
using DALLALIN.RENRIRA.AndroidBusiness.Printers;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness;

public class BluetoothPrinter : Printer
{
    /// <summary>
    /// Service record UUID passed to CreateRfcommSocketToServiceRecord; every socket this class
    /// opens uses it.
    /// </summary>
    static Java.Util.UUID UUID = Java.Util.UUID.FromString("00001101-0000-1000-8000-00805F9B34FB"); //蓝牙打印机蓝牙功能的唯一ID
    private string _deviceName;
    /// <summary>
    /// Null when the name was blank or no bonded device matched; Connect then returns without
    /// opening a socket.
    /// </summary>
    private BluetoothDevice? _currentDevice;
    /// <summary>
    /// Created on the first successful Connect and reused for as long as it reports IsConnected.
    /// </summary>
    private BluetoothSocket? _socket;

    public BluetoothPrinter(string deviceName)
    {
        _deviceName = deviceName;
        // A blank name shows a toast and returns early, leaving _currentDevice null, so every
        // later Print fails at the connection check and shows the connect-failure toast.
        if (string.IsNullOrWhiteSpace(_deviceName))
        {
            // The toast is queued on the main thread and not awaited, so the constructor finishes
            // before it appears.
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                _ = ObjectExtend.TryParseDoubleForIdiom(14, out double toastTextSize);
                await CommunityToolkit.Maui.Alerts.Toast.Make("打印机设备不能为空", CommunityToolkit.Maui.Core.ToastDuration.Long, toastTextSize).Show();
            });
            return;
        }
        _currentDevice = GetBluetoothDevice(_deviceName);
        if (_currentDevice == null)
        {
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                _ = ObjectExtend.TryParseDoubleForIdiom(14, out double toastTextSize);
                await CommunityToolkit.Maui.Alerts.Toast.Make($"未能连接到打印机:{_deviceName}", CommunityToolkit.Maui.Core.ToastDuration.Long, toastTextSize).Show();
            });
        }

    }

    private async static Task<bool> HasPermission()
    {
        if (!await CheckAndRequestBluetoothPermission())
            return false;

        return true;
    }

    /// <summary>
    /// The guards run in order: an open socket is reused, and a missing device or a denied
    /// permission returns silently, so Print detects the failure only through IsConnected.
    /// ConnectAsync is not wrapped in a try here or in Print, so its exceptions reach the caller of
    /// Print.
    /// </summary>
    private async Task Connect()
    {
        if (IsConnected)
            return;
        if (_currentDevice == null)
            return;
        if (!await HasPermission())
            return;
        _socket = _currentDevice.CreateRfcommSocketToServiceRecord(UUID);
        await _socket.ConnectAsync();
    }

    private bool IsConnected
    {
        get
        {
            // False before the first Connect, while _socket is still null.
            return _socket?.IsConnected ?? false;
        }
    }

    /// <summary>
    /// Left empty, so the socket stays open after Print calls Close in finally and is reused by the
    /// next Print.
    /// </summary>
    public override void Close()
    {
    }

    /// <summary>
    /// Returns true only when permission is granted; denial and exceptions return false, so
    /// callers stop.
    /// </summary>
    private static async Task<bool> CheckAndRequestBluetoothPermission()
    {
        try
        {

            // Only a status that is already granted skips the system prompt; any other status
            // falls through to RequestAsync.
            var status = await Permissions.CheckStatusAsync<BluetoothPermissions>();

            if (status == PermissionStatus.Granted)
                return true;

            // Use Permissions.RequestAsync
            status = await Permissions.RequestAsync<BluetoothPermissions>();
            if (status == PermissionStatus.Granted)
                return true;

        }
        catch (Exception ex)
        {
            LogUtil.Error(ex, "检查蓝牙权限错误");
            // Something went wrong
        }
        return false;
    }

    /// <summary>
    /// The close argument is not read; Close runs in finally after every write attempt. A write
    /// exception is logged and the method returns normally.
    /// </summary>
    public override async Task Print(List<string> msgs, bool close = true)
    {
        await Connect();
        if (!IsConnected)
        {
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                _ = ObjectExtend.TryParseDoubleForIdiom(14, out double toastTextSize);
                // _currentDevice is interpolated, so when it is null the message has nothing after
                // the colon.
                await CommunityToolkit.Maui.Alerts.Toast.Make($"未能连接到打印机:{_currentDevice}", CommunityToolkit.Maui.Core.ToastDuration.Long, toastTextSize).Show();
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
            LogUtil.Error(ex, "蓝牙打印出错");
        }
        finally
        {
            Close();
        }
    }

    /// <summary>
    /// Same flow as the string overload, but the byte arrays are written unchanged, with no
    /// encoding step.
    /// </summary>
    public override async Task Print(List<byte[]> msgs, bool close = true)
    {
        await Connect();
        if (!IsConnected)
        {
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                _ = ObjectExtend.TryParseDoubleForIdiom(14, out double toastTextSize);
                await CommunityToolkit.Maui.Alerts.Toast.Make($"未能连接到打印机:{_currentDevice}", CommunityToolkit.Maui.Core.ToastDuration.Long, toastTextSize).Show();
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
            LogUtil.Error(ex, "蓝牙打印出错");
        }
        finally
        {
            Close();
        }
    }

    private async Task Write(string msg)
    {
        // Text is converted with the GBK code page before it reaches the byte overload.
        byte[] bytes = System.Text.Encoding.GetEncoding("GBK").GetBytes(msg);
        await Write(bytes);
    }

    private Task Write(byte[] bytes)
    {
        // When the socket is not connected, the bytes are dropped without an error. The write and
        // flush are synchronous, so the returned task is already complete.
        if (IsConnected)
        {
            _socket.OutputStream.Write(bytes);
            _socket.OutputStream.Flush();
        }
        return Task.CompletedTask;
    }
    public static bool? IsBluetoothOpen()
    {
        var adapter = GetBluetoothAdapter();
        // Null means no adapter was found, as opposed to false for an adapter that is turned off.
        return adapter?.IsEnabled;
    }

    private static BluetoothAdapter? GetBluetoothAdapter()
    {
        BluetoothAdapter? adapter = null;
        //兼容Android 12及以上独有的蓝牙连接权 
        #region Android 12及以上 使用蓝牙管理器 来获取蓝牙
        if ((int)Android.OS.Build.VERSION.SdkInt > 31)//Android 12.0以后使用这种方式
        {
            BluetoothManager? bluetoothManager = Android.App.Application.Context.GetSystemService(Android.Content.Context.BluetoothService) as BluetoothManager;//获取蓝牙管理器 
            adapter = bluetoothManager?.Adapter;//这里又要先判断下手机是否有蓝牙功能和是否授权蓝牙连接权限了 
        }
        #endregion
        #region Android旧版本使用
        else
            adapter = BluetoothAdapter.DefaultAdapter;//这种方式在Android 12.0以前还可以用，但谷歌后面已经弃用了 
        #endregion

        return adapter;
    }

    /// <summary>
    /// Returns null when permission is denied or the adapter reports no bonded set, an empty list
    /// when there is no adapter, and otherwise the names of all bonded devices, without any
    /// filtering for printers.
    /// </summary>
    public static async Task<List<string>?> GetAllBluetoothPrinters()
    {
        if (!(await HasPermission()))
            return null;
        BluetoothAdapter? adapter = GetBluetoothAdapter();
        if (adapter == null)
            return [];
        return adapter.BondedDevices?.Select(t => t.Name).ToList();
    }

    private static BluetoothDevice? GetBluetoothDevice(string name)
    {
        BluetoothAdapter? adapter = GetBluetoothAdapter();
        if (adapter == null)
            return null;
        var dataSource = adapter.BondedDevices;
        if (dataSource == null)
            return null;
        // Matching is exact and case-sensitive; if several bonded devices share the name, the
        // first one enumerated is returned.
        return dataSource.Where(t => t.Name == name).FirstOrDefault();
    }
}
