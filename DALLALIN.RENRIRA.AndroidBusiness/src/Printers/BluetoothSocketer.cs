/*
 * Sends print data to a paired Bluetooth printer over an RFCOMM socket, keeping one cached
 * instance per device name. Callers get an instance from GetSocketer and then call Print. Print
 * runs Connect, which checks permission, looks up the paired device by name and connects the
 * socket, and then writes each message in order through Write. Strings are encoded as GBK before
 * they reach the byte-level Write. The static helpers choose the Bluetooth adapter by Android
 * version and list paired device names, using the same permission path as Connect. Most failures
 * show a toast or are logged; a failed connect and a failed registration of a new name throw.
 */
using Android.Bluetooth;
using Java.Util;
using DALLALIN.RENRIRA.AndroidCommon;
using System.Collections.Concurrent;
using System.Text;

namespace DALLALIN.RENRIRA.AndroidBusiness.Printers
{
    public class BluetoothSocketer
    {
        /// <summary>
        /// Service record UUID passed to CreateRfcommSocketToServiceRecord in Connect; every
        /// instance shares it.
        /// </summary>
        private static UUID UUID = UUID.FromString("00001101-0000-1000-8000-00805F9B34FB")!;
        private string _deviceName = null!;
        /// <summary>
        /// Found by name on the first Connect that locates the device and kept afterwards, so later
        /// reconnects only build a new socket.
        /// </summary>
        private BluetoothDevice _currentDevice = null!;
        /// <summary>
        /// Replaced by a new socket whenever Connect runs while not connected; IsConnected reads
        /// it.
        /// </summary>
        private BluetoothSocket _socket = null!;
        /// <summary>
        /// Instances keyed by device name, so repeated GetSocketer calls for the same name share
        /// one object and one socket.
        /// </summary>
        private static ConcurrentDictionary<string, BluetoothSocketer> _dic = new ConcurrentDictionary<string, BluetoothSocketer>();

        public static BluetoothSocketer GetSocketer(string deviceName)
        {
            BluetoothSocketer? _socketer = null;
            // A name seen before returns the cached instance, including one that was built from a
            // blank name.
            if (_dic.TryGetValue(deviceName, out _socketer))
            {
                return _socketer;
            }
            else
            {
                _socketer = new BluetoothSocketer(deviceName);
                // TryAdd returns false only if another caller stored the same name after the
                // lookup above failed; that case throws instead of returning either instance.
                if (_dic.TryAdd(deviceName, _socketer) == false)
                {
                    throw MessageException.GetException($"蓝牙打印机[{deviceName}]添加失败");
                }
                return _socketer;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="deviceName"></param>
        private BluetoothSocketer(string deviceName)
        {
            _deviceName = deviceName;
            // A blank name only shows a toast; the object is still built and cached, and Connect
            // will find no device for it.
            if (string.IsNullOrWhiteSpace(_deviceName))
            {
                MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    // The toast is posted to the main thread without awaiting, so the constructor
                    // returns before it shows.
                    ObjectExtend.TryParseDoubleForIdiom(14, out double fontSize);
                    await CommunityToolkit.Maui.Alerts.Toast.Make($"打印机设备不能为空", CommunityToolkit.Maui.Core.ToastDuration.Long, fontSize).Show();
                });
                return;
            }
        }

        /// <summary>
        /// 连接配对设备
        /// </summary>
        /// <returns></returns>
        private async Task Connect()
        {
            // An open socket is reused as is, so consecutive Print calls skip the permission check
            // and the device lookup.
            if (IsConnected)
            {
                return;
            }
            // Without Bluetooth permission nothing is attempted; Print then sees IsConnected as
            // false and shows its own toast.
            if (!await HasPermission())
            {
                return;
            }
            if (_currentDevice == null)
            {
                // Lookup by exact paired name; null means there is no adapter, no bonded list or
                // no matching name.
                _currentDevice = GetBluetoothDevice(_deviceName)!;
                if (_currentDevice == null)
                {
                    MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        ObjectExtend.TryParseDoubleForIdiom(14, out double fontSize);
                        await CommunityToolkit.Maui.Alerts.Toast.Make($"未能连接到打印机:{_currentDevice}", CommunityToolkit.Maui.Core.ToastDuration.Long, fontSize).Show();
                    });
                    return;
                }
            }
            // If ConnectAsync throws, the exception leaves Connect and then Print, because Print
            // awaits Connect before its try block.
            _socket = _currentDevice!.CreateRfcommSocketToServiceRecord(UUID)!;
            await _socket.ConnectAsync();
        }

        /// <summary>
        /// 连接状态
        /// </summary>
        private bool IsConnected
        {
            get
            {
                // False while no socket has been created yet, because the null-conditional yields
                // null rather than true.
                return _socket?.IsConnected == true;
            }
        }

        /// <summary>
        /// 打印消息
        /// </summary>
        /// <param name="msgs"></param>
        /// <returns></returns>
        public async Task Print(List<string> msgs, bool close = true)
        {
            // Connect can return quietly without connecting, so the state is checked again here.
            await Connect();
            if (!IsConnected)
            {
                MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    ObjectExtend.TryParseDoubleForIdiom(14, out double fontSize);
                    await CommunityToolkit.Maui.Alerts.Toast.Make($"未能连接到打印机:{_currentDevice}", CommunityToolkit.Maui.Core.ToastDuration.Long, fontSize).Show();
                });
                return;
            }
            try
            {
                // Messages go out in list order; an exception stops the loop and the remaining
                // messages are not sent.
                foreach (var msg in msgs)
                {
                    await Write(msg);
                }
            }
            catch (Exception ex)
            {
                // Write errors are logged and swallowed, so the caller's task still completes
                // normally.
                LogUtil.Error(ex, "蓝牙打印出错");
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// 打印消息
        /// </summary>
        /// <param name="msgs"></param>
        /// <returns></returns>
        public async Task Print(List<byte[]> msgs, bool close = true)
        {
            // Same flow as the string overload, except that the messages are sent as raw bytes
            // with no encoding step.
            await Connect();
            if (!IsConnected)
            {
                MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    ObjectExtend.TryParseDoubleForIdiom(14, out double fontSize);
                    await CommunityToolkit.Maui.Alerts.Toast.Make($"未能连接到打印机:{_currentDevice}", CommunityToolkit.Maui.Core.ToastDuration.Long, fontSize).Show();
                });
                return;
            }
            try
            {
                foreach (var msg in msgs)
                {
                    await Write(msg);
                }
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
        /// 发送消息
        /// </summary>
        /// <param name="msg"></param>
        private async Task Write(string msg)
        {
            // Text is converted with the GBK code page before it is handed to the byte overload.
            byte[] bytes = Encoding.GetEncoding("GBK").GetBytes(msg);
            await Write(bytes);
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="bytes"></param>
        private Task Write(byte[] bytes)
        {
            // When the socket is not connected, the bytes are dropped without error; the write
            // itself is synchronous and the returned task is already complete.
            if (IsConnected)
            {
                _socket.OutputStream!.Write(bytes);
                // Flushing after every message pushes it to the printer before the next one is
                // written.
                _socket.OutputStream.Flush();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// 获得蓝牙设备
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static BluetoothDevice? GetBluetoothDevice(string name)
        {
            BluetoothAdapter? bluetoothAdapter = GetBluetoothAdapter();
            if (bluetoothAdapter == null)
            {
                return null;
            }
            ICollection<BluetoothDevice>? pairedDevices = bluetoothAdapter.BondedDevices;
            if (pairedDevices == null)
            {
                return null;
            }
            // Returns the first bonded device whose Name equals the argument exactly; if several
            // devices share a name, the first one in the adapter's list wins.
            return pairedDevices.Where(t => t.Name == name).FirstOrDefault();
        }

        /// <summary>
        /// 是否打开蓝牙
        /// </summary>
        /// <returns></returns>
        public static bool? IsBluetoothOpen()
        {
            BluetoothAdapter? bluetoothAdapter = GetBluetoothAdapter();
            if (bluetoothAdapter != null)
            {
                // Returns null rather than false when the device has no adapter, so callers can
                // tell a missing adapter from one that is switched off.
                return bluetoothAdapter.IsEnabled;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获得蓝牙配置器
        /// </summary>
        /// <returns></returns>
        private static BluetoothAdapter? GetBluetoothAdapter()
        {
            BluetoothAdapter? bluetoothAdapter = null;
            // SDK levels above 31 take the adapter from the BluetoothManager system service;
            // levels 31 and below use BluetoothAdapter.DefaultAdapter.
            if ((int)Android.OS.Build.VERSION.SdkInt > 31)
            {
                BluetoothManager? systemService = Android.App.Application.Context.GetSystemService(global::Android.Content.Context.BluetoothService) as BluetoothManager;
                bluetoothAdapter = systemService!.Adapter;
            }
            else
            {
                bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
            }
            return bluetoothAdapter;
        }

        /// <summary>
        /// 获得配对蓝牙设备列表
        /// </summary>
        /// <returns></returns>
        public static async Task<List<string>?> GetAllBluetoothPrinters()
        {
            // Null means permission is missing and an empty list means there is no adapter, so
            // callers can tell the two apart.
            if (!await HasPermission())
            {
                return null;
            }
            BluetoothAdapter? bluetoothAdapter = GetBluetoothAdapter();
            if (bluetoothAdapter == null)
            {
                return new List<string>();
            }
            ICollection<BluetoothDevice>? pairedDevices = bluetoothAdapter.BondedDevices;

            // Every bonded device name is returned, with no filtering by device type; the result
            // is null if the bonded list is null.
            return pairedDevices?.Select(t => t.Name!)?.ToList();
        }
        /// <summary>
        /// 检查与获取蓝牙权限
        /// </summary>
        /// <returns></returns>
        private static async Task<bool> HasPermission()
        {
            // Delegates to CheckAndRequestBluetoothPermission, which may show the system
            // permission prompt to the user.
            if (!await CheckAndRequestBluetoothPermission())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查与获取权限
        /// </summary>
        /// <returns></returns>
        private static async Task<bool> CheckAndRequestBluetoothPermission()
        {
            // Bluetooth permission has changed a lot since Android 12 (API level 31). https://developer.android.com/about/versions/12/features/bluetooth-permissions

            try
            {
                // A status that is already granted returns without prompting; otherwise
                // RequestAsync asks the user once.
                var status = await Permissions.CheckStatusAsync<BluetoothPermissions>();
                if (PermissionStatus.Granted == status)
                {
                    return true;
                }

                status = await Permissions.RequestAsync<BluetoothPermissions>();
                if (PermissionStatus.Granted == status)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "检查蓝牙权限错误");
            }
            // Any path that does not return earlier, including a denied request or an exception,
            // reaches this line and reports false.
            return false;

        }
    }
}
