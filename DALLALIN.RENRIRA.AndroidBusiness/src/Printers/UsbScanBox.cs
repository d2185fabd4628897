/*
 * Drives a USB HID scan box: it finds the device and requests permission. It sends sound-prompt
 * packets that carry an amount and an optional balance, and it polls the device for scanned data,
 * which it passes to AndroidKeyboardHelper as text followed by Enter. The constructor runs Init,
 * then HasPermission, then Open, and StartListening launches the Receive loop on a background
 * task. Open and Close manage one connection that Write and Read open on demand and close after
 * any transfer error, so the next call reopens it. Dispose cancels the loop and closes the
 * connection.
 */
using Android.App;
using Android.Content;
using Android.Hardware.Usb;
using Android.OS;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;
using System.Diagnostics;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness.Printers
{
    /// <summary>
    /// 扫码盒子工具，当前只适配了扫一丁工控接口
    /// </summary>
    public class UsbScanBox : IDisposable
    {
        /// <summary>
        /// 上下文
        /// </summary>
        private Context _context = null!;

        /// <summary>
        /// 连接到usb管理器
        /// </summary>
        private UsbManager _usbManager = null!;

        /// <summary>
        /// usb设备
        /// </summary>
        private UsbDevice _usbDevice = null!;

        /// <summary>
        /// usb接口
        /// </summary>
        private UsbInterface _usbInterface = null!;

        /// <summary>
        /// USB的输入端点
        /// </summary>
        private UsbEndpoint _usbEndpointIn = null!;

        /// <summary>
        /// USB的输出端点
        /// </summary>
        private UsbEndpoint _usbEndpointOut = null!;

        /// <summary>
        /// 连接
        /// </summary>
        private UsbDeviceConnection _connection = null!;

        /// <summary>
        /// 轮询任务
        /// </summary>
        private CancellationTokenSource _cancellationTasken = null!;

        /// <summary>
        /// 是否连接
        /// </summary>
        public static bool IsConnection = false;

        /// <summary>
        /// 一次读取长度
        /// </summary>
        private const int Read_Byte_Length = 64;

        /// <summary>
        /// 获取USB管理器
        /// </summary>
        /// <param name="context"></param>
        public static UsbManager GetManager(Context context)
        {
            return (context!.GetSystemService(Context.UsbService) as UsbManager)!;
        }

        /// <summary>
        /// 备注信息
        /// </summary>
        private string? _deviceSign = string.Empty;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UsbScanBox(string deviceSign)
        {
            _deviceSign = deviceSign;
            _context = Android.App.Application.Context;
            _usbManager = GetManager(_context)!;
            // Open runs only if permission is already granted; otherwise HasPermission starts an
            // asynchronous request, and the first Write or Read opens the connection later.
            if (Init())
            {
                if (HasPermission())
                {
                    Open();
                }
            }
            else
            {
                // When no matching device is found the constructor throws;
                // UsbHidFactory.UsbHibInit catches this.
                throw MessageException.GetException($"找不到USB Hid设备");
            }
        }

        /// <summary>
        /// 开始监听
        /// </summary>
        public void StartListening()
        {
            // A second call does nothing once the token source exists; the source is created
            // inside the task just before Receive reads it.
            if (_cancellationTasken == null)
            {
                Task.Run(async () =>
                {
                    _cancellationTasken = new CancellationTokenSource();
                    await Receive();
                });
            }
        }

        /// <summary>
        /// 初始化设备
        /// </summary>
        /// <returns></returns>
        private bool Init()
        {
            // Scans every attached device; the first one that matches the fixed manufacturer and
            // product names and has a usable interface is chosen.
            var deviceDic = _usbManager.DeviceList!.Values;
            foreach (UsbDevice usbDevice in deviceDic)
            {

                if (usbDevice.ManufacturerName == "Cyterel" && usbDevice.ProductName == "Cyterel HID FS Keyboard")
                {
                    for (int i = 0; i < usbDevice.InterfaceCount; i++)
                    {
                        UsbEndpoint? usbEndpointIn = null, usbEndpointOut = null;
                        UsbInterface? usbInterface = usbDevice.GetInterface(i);
                        // Only an HID interface with exactly two endpoints qualifies; the Out
                        // endpoint becomes the output and the other one becomes the input.
                        if (usbInterface!.InterfaceClass == UsbClass.Hid && usbInterface.EndpointCount == 2)
                        {
                            for (int k = 0; k < usbInterface.EndpointCount; k++)
                            {
                                var endPoint = usbInterface.GetEndpoint(k);
                                if (endPoint!.Direction == UsbAddressing.Out)
                                {
                                    usbEndpointOut = endPoint;
                                }
                                else
                                {
                                    usbEndpointIn = endPoint;
                                }
                            }
                            // If both endpoints have the same direction, one stays null and the
                            // search moves on to the next interface.
                            if (usbEndpointIn != null && usbEndpointOut != null)
                            {
                                _usbDevice = usbDevice;
                                _usbInterface = usbInterface;
                                _usbEndpointIn = usbEndpointIn;
                                _usbEndpointOut = usbEndpointOut;
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 获取权限
        /// </summary>
        /// <returns></returns>
        private bool HasPermission()
        {
            // Returns the current grant. When permission is missing, it fires a request whose
            // answer arrives later as the com.usb.hid.USB_PERMISSION broadcast, and it still
            // returns false.
            bool has = _usbManager.HasPermission(_usbDevice);
            if (!has)
            {
                //有系统对话框确认授权
                PendingIntent pendingIntent = null!;
                // API 31 and later require a mutability flag on the PendingIntent, and the intent
                // gets an explicit package; this branch makes the request and returns directly.
                if ((int)Build.VERSION.SdkInt >= 31) // Build.VERSION_CODES.S is Android 12
                {
                    pendingIntent = PendingIntent.GetBroadcast(_context, 0, new Intent("com.usb.hid.USB_PERMISSION").SetPackage(_context.PackageName), PendingIntentFlags.Mutable)!;
                    _usbManager.RequestPermission(_usbDevice, pendingIntent);
                    return has;
                }
                else
                {
                    // Older levels use flags 0 and an implicit intent, and the request is then
                    // made below.
                    pendingIntent = PendingIntent.GetBroadcast(_context, 0, new Intent("com.usb.hid.USB_PERMISSION"), 0)!;
                }
                //无系统对话框确认授权
                _usbManager.RequestPermission(_usbDevice, pendingIntent);
            }
            return has;
        }

        /// <summary>
        /// 微信收款提示音
        /// </summary>
        public async Task PlayWx(decimal amount, decimal balance = -1)
        {
            // Without permission the packet is not sent, although this check itself triggers a
            // permission request.
            if (!HasPermission())
            {
                return;
            }
            (uint, uint, uint, uint, int) amountByte = GetAmount(amount);
            uint oneByte = amountByte.Item1;
            uint twoByte = amountByte.Item2;
            uint threeByte = amountByte.Item3;
            uint fourByte = amountByte.Item4;
            int amountLength = amountByte.Item5;
            // Packet layout: byte 0 is 0x02 and byte 1 is the payload length. From index 2 come
            // four command bytes, then the amount as four bytes with the lowest byte first, then
            // its decimal count. The rest of the 64 bytes stay zero and are sent as well.
            byte[] buffer = new byte[Read_Byte_Length];
            int byteIndex = 2;
            buffer[byteIndex++] = 0x10;//播放微信收款提示音
            buffer[byteIndex++] = 0xf1;
            buffer[byteIndex++] = 0x11;
            buffer[byteIndex++] = 0x05;//可设置小数位数
            buffer[byteIndex++] = (byte)(oneByte);
            buffer[byteIndex++] = (byte)(twoByte);
            buffer[byteIndex++] = (byte)(threeByte);
            buffer[byteIndex++] = (byte)(fourByte);
            buffer[byteIndex++] = (byte)amountLength;
            // Any negative balance, such as the default -1, leaves the balance out; otherwise five
            // more bytes follow in the same form as the amount.
            if (balance >= 0)
            {
                (uint, uint, uint, uint, int) balanceByte = GetAmount(balance);
                uint oneByteBalance = balanceByte.Item1;
                uint twoByteBalance = balanceByte.Item2;
                uint threeByteBalance = balanceByte.Item3;
                uint fourByteBalance = balanceByte.Item4;
                int balanceLength = balanceByte.Item5;
                buffer[byteIndex++] = (byte)oneByteBalance;
                buffer[byteIndex++] = (byte)twoByteBalance;
                buffer[byteIndex++] = (byte)threeByteBalance;
                buffer[byteIndex++] = (byte)fourByteBalance;
                buffer[byteIndex++] = (byte)balanceLength;
            }
            buffer[0] = 0x02;
            if (balance >= 0)
            {
                // The payload length counts from index 2: 4 command bytes + 4 amount bytes + 1
                // decimal count = 9, and adding 5 balance bytes gives 14.
                buffer[1] = 14;//报文长度
            }
            else
            {
                buffer[1] = 9;//报文长度
            }
            await Write(buffer);
        }

        /// <summary>
        /// 支付宝收款提示音
        /// </summary>
        public async Task PlayZfb(decimal amount, decimal balance = -1)
        {
            if (!HasPermission())
            {
                return;
            }
            (uint, uint, uint, uint, int) amountByte = GetAmount(amount);
            uint oneByte = amountByte.Item1;
            uint twoByte = amountByte.Item2;
            uint threeByte = amountByte.Item3;
            uint fourByte = amountByte.Item4;
            int amountLength = amountByte.Item5;
            byte[] buffer = new byte[Read_Byte_Length];
            int byteIndex = 2;
            // Same layout as PlayWx; only the third command byte differs, 0x13 here.
            buffer[byteIndex++] = 0x10;//播放支付宝收款提示音
            buffer[byteIndex++] = 0xf1;
            buffer[byteIndex++] = 0x13;
            buffer[byteIndex++] = 0x05;//可设置小数位数
            buffer[byteIndex++] = (byte)(oneByte);
            buffer[byteIndex++] = (byte)(twoByte);
            buffer[byteIndex++] = (byte)(threeByte);
            buffer[byteIndex++] = (byte)(fourByte);
            buffer[byteIndex++] = (byte)amountLength;
            if (balance >= 0)
            {
                (uint, uint, uint, uint, int) balanceByte = GetAmount(balance);
                uint oneByteBalance = balanceByte.Item1;
                uint twoByteBalance = balanceByte.Item2;
                uint threeByteBalance = balanceByte.Item3;
                uint fourByteBalance = balanceByte.Item4;
                int balanceLength = balanceByte.Item5;
                buffer[byteIndex++] = (byte)oneByteBalance;
                buffer[byteIndex++] = (byte)twoByteBalance;
                buffer[byteIndex++] = (byte)threeByteBalance;
                buffer[byteIndex++] = (byte)fourByteBalance;
                buffer[byteIndex++] = (byte)balanceLength;
            }
            buffer[0] = 0x02;
            if (balance >= 0)
            {
                buffer[1] = 14;//报文长度
            }
            else
            {
                buffer[1] = 9;//报文长度
            }
            await Write(buffer);
        }

        /// <summary>
        /// 银联收款提示音
        /// </summary>
        public async Task PlayYsf(decimal amount, decimal balance = -1)
        {
            if (!HasPermission())
            {
                return;
            }
            (uint, uint, uint, uint, int) amountByte = GetAmount(amount);
            uint oneByte = amountByte.Item1;
            uint twoByte = amountByte.Item2;
            uint threeByte = amountByte.Item3;
            uint fourByte = amountByte.Item4;
            int amountLength = amountByte.Item5;
            byte[] buffer = new byte[Read_Byte_Length];
            int byteIndex = 2;
            buffer[byteIndex++] = 0x10;//播放银联收款提示音
            buffer[byteIndex++] = 0xf1;
            // Same layout as PlayWx; only the third command byte differs, 0x12 here.
            buffer[byteIndex++] = 0x12;
            buffer[byteIndex++] = 0x05;//可设置小数位数
            buffer[byteIndex++] = (byte)(oneByte);
            buffer[byteIndex++] = (byte)(twoByte);
            buffer[byteIndex++] = (byte)(threeByte);
            buffer[byteIndex++] = (byte)(fourByte);
            buffer[byteIndex++] = (byte)amountLength;
            if (balance >= 0)
            {
                (uint, uint, uint, uint, int) balanceByte = GetAmount(balance);
                uint oneByteBalance = balanceByte.Item1;
                uint twoByteBalance = balanceByte.Item2;
                uint threeByteBalance = balanceByte.Item3;
                uint fourByteBalance = balanceByte.Item4;
                int balanceLength = balanceByte.Item5;
                buffer[byteIndex++] = (byte)oneByteBalance;
                buffer[byteIndex++] = (byte)twoByteBalance;
                buffer[byteIndex++] = (byte)threeByteBalance;
                buffer[byteIndex++] = (byte)fourByteBalance;
                buffer[byteIndex++] = (byte)balanceLength;
            }
            buffer[0] = 0x02;
            if (balance >= 0)
            {
                buffer[1] = 14;//报文长度
            }
            else
            {
                buffer[1] = 9;//报文长度
            }
            await Write(buffer);
        }

        /// <summary>
        /// 直接播放提示音
        /// </summary>
        public async Task Play(decimal amount, decimal balance = -1)
        {
            if (!HasPermission())
            {
                return;
            }
            (uint, uint, uint, uint, int) amountByte = GetAmount(amount);
            uint oneByte = amountByte.Item1;
            uint twoByte = amountByte.Item2;
            uint threeByte = amountByte.Item3;
            uint fourByte = amountByte.Item4;
            int amountLength = amountByte.Item5;
            byte[] buffer = new byte[Read_Byte_Length];
            int byteIndex = 2;
            buffer[byteIndex++] = 0x10;//直接播放提示音
            buffer[byteIndex++] = 0xf1;
            // Same layout as PlayWx; only the third command byte differs, 0x14 here.
            buffer[byteIndex++] = 0x14;
            buffer[byteIndex++] = 0x05;//可设置小数位数
            buffer[byteIndex++] = (byte)(oneByte);
            buffer[byteIndex++] = (byte)(twoByte);
            buffer[byteIndex++] = (byte)(threeByte);
            buffer[byteIndex++] = (byte)(fourByte);
            buffer[byteIndex++] = (byte)amountLength;
            if (balance >= 0)
            {
                (uint, uint, uint, uint, int) balanceByte = GetAmount(balance);
                uint oneByteBalance = balanceByte.Item1;
                uint twoByteBalance = balanceByte.Item2;
                uint threeByteBalance = balanceByte.Item3;
                uint fourByteBalance = balanceByte.Item4;
                int balanceLength = balanceByte.Item5;
                buffer[byteIndex++] = (byte)oneByteBalance;
                buffer[byteIndex++] = (byte)twoByteBalance;
                buffer[byteIndex++] = (byte)threeByteBalance;
                buffer[byteIndex++] = (byte)fourByteBalance;
                buffer[byteIndex++] = (byte)balanceLength;
            }
            buffer[0] = 0x02;
            if (balance >= 0)
            {
                buffer[1] = 14;//报文长度
            }
            else
            {
                buffer[1] = 9;//报文长度
            }
            await Write(buffer);
        }

        /// <summary>
        /// 获取金额字节
        /// </summary>
        /// <returns></returns>
        private static (uint, uint, uint, uint, int) GetAmount(decimal amount)
        {
            int decimalLength = 2;
            // ToFixed(2) is applied first; the decimal count then comes from the "0.##" text,
            // which drops trailing zeros, so 12.50 gives 1 decimal and 12.00 gives 0.
            amount = amount.ToFixed(2);
            if (amount != Math.Floor(amount))
            {
                //小数点后位数
                decimalLength = amount.ToString("0.##").Split('.')[1].ToString().Length;
            }
            else
            {
                decimalLength = 0;
            }
            //将数字转换成4字节转换成整数
            uint value = (uint)(amount * (uint)Math.Pow(10, decimalLength));
            uint oneByte = (value & 0xFF000000) >> 24;
            uint twoByte = (value & 0x00FF0000) >> 16;
            uint threeByte = (value & 0x0000FF00) >> 8;
            return (value & 0x000000FF, threeByte, twoByte, oneByte, decimalLength);
        }

        /// <summary>
        /// 数据写入
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private async Task Write(byte[] bytes)
        {
            try
            {
                // Open reopens the connection if an earlier error closed it; the bulk transfer
                // times out after 3000 ms.
                await Open().BulkTransferAsync(_usbEndpointOut, bytes, bytes.Length, 3000);
            }
            catch (Exception ex)
            {
                // The error is printed and the connection released, so the next Write or Read
                // opens a fresh one.
                Console.WriteLine(ex);
                Close();
            }
        }

        /// <summary>
        /// 数据读取
        /// </summary>
        private async Task Receive()
        {
            // Polls until Dispose cancels the token; each pass waits 1000 ms after handling its
            // read.
            while (!_cancellationTasken.IsCancellationRequested)
            {
                // Read returns an empty array for no data, for filtered packets and for errors,
                // and the length check below skips these.
                byte[]? bytes = await Read();
                if (bytes == null)
                {
                    break;
                }
                //约定回复报文至少3个字节，过滤掉读取不到数据的情况
                if (bytes.Length >= 3 && bytes[1] > 0)
                {
                    List<char> chars = new List<char>();
                    // bytes[1] gives the data length, so the data sits at indexes 2 through
                    // length+1; with bytes[1] = 5, indexes 2 to 6 are read and any later bytes are
                    // ignored.
                    byte datalength = bytes[1];
                    //从第3位字节开始读取，到设定的长度结束，这样可以过滤掉数据之后的干扰字节
                    for (int i = 2; i <= datalength + 1; i++)
                    {
                        chars.Add((char)bytes[i]);
                    }
                    // A trailing carriage return is removed because Enter is sent separately after
                    // the text.
                    if (chars!.Last() == '\r')
                    {
                        chars.RemoveAt(chars.Count - 1);
                    }
                    await AndroidKeyboardHelper.SetString(chars.JoinString(""));
                    await AndroidKeyboardHelper.SetKey(Android.Views.Keycode.Enter);
                }
                await Task.Delay(1000);
            }
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        private async Task<byte[]?> Read()
        {
            try
            {
                var now = Stopwatch.GetTimestamp();
                UsbDeviceConnection? conn = Open();
                // The buffer is the size of the input endpoint's maximum packet, and a 100 ms
                // timeout keeps each poll short.
                var bytesIn = new byte[_usbEndpointIn.MaxPacketSize];
                if (await conn!.BulkTransferAsync(_usbEndpointIn, bytesIn, bytesIn.Length, 100) > 0)
                {
                    // A packet that begins 1, 3, 0x10, 0xf1 is treated as no data and is not
                    // typed.
                    if (bytesIn[0] == 1 && bytesIn[1] == 3 && bytesIn[2] == 0x10 && bytesIn[3] == 0xf1)
                    {
                        return new byte[0];
                    }
                    return bytesIn;
                }
                else
                {
                    return new byte[0];
                }
            }
            catch (Exception)
            {
                // Any transfer error closes the connection and reports no data; the loop keeps
                // polling, and the next Read reopens the connection.
                Close();
                return new byte[0];
            }
        }

        /// <summary>
        /// 开启USB连接
        /// </summary>
        /// <returns></returns>
        private UsbDeviceConnection Open()
        {
            if (_connection == null)
            {
                // Opened once and then reused; the ClaimInterface call below passes force as true,
                // which disconnects any kernel driver bound to the interface.
                _connection = _usbManager.OpenDevice(_usbDevice)!;
                //申明USB接口，接下来就可以调用端点中的方法了
                _connection.ClaimInterface(_usbInterface, true);
            }
            // IsConnection is static, so it reflects the most recent Open or Close of any
            // instance.
            IsConnection = true;
            return _connection;
        }

        /// <summary>
        /// 释放USB连接
        /// </summary>
        private void Close()
        {
            if (_connection != null)
            {
                // The interface is released before the connection closes, and the field is set to
                // null so that Open can reopen later.
                _connection.ReleaseInterface(_usbInterface);
                _connection.Close();
                _connection = null!;
                IsConnection = false;
            }
        }

        public void Dispose()
        {
            try
            {
                if (_cancellationTasken != null)
                {
                    // Cancelling stops Receive at its next loop check, and the connection is then
                    // released.
                    _cancellationTasken.Cancel();
                    _cancellationTasken = null!;
                }
                Close();
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex);
            }
        }
    }
}
