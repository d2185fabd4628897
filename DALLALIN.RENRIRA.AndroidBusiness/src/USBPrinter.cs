/*
 * Sends print data to an Android USB printer through the platform UsbManager. The constructor
 * finds the device named by the caller among attached devices and requires it to have a
 * printer-class interface with a bulk OUT endpoint. It caches that device, interface and endpoint
 * in fields, and throws if nothing matches. Before printing, CanPrint checks USB permission and,
 * if it is missing, broadcasts a permission request and reports false. Each print opens a
 * connection, claims the interface, sends the payload in one bulk transfer, then releases and
 * closes the connection in a finally block.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Hardware.Usb;
using Android.OS;

using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;

using Microsoft.Maui.ApplicationModel;

using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;

using Application = Android.App.Application;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public class USBPrinter : Printer
    {
        /// <summary>
        /// Device, interface and endpoint are set together by Init and stay null until a match is
        /// found. CanPrint, TryConnect and both Print overloads read them.
        /// </summary>
        private Context _context;
        private UsbManager _usbManager;
        private UsbDevice _usbDevice;
        private UsbInterface _usbInterface;
        private UsbEndpoint _usbEndpoint;
        private string _deviceName = string.Empty;
        /// <summary>
        /// Throws if the name is blank or no matching printer is attached. _usbManager must be
        /// assigned before Refresh, because Init enumerates its DeviceList.
        /// </summary>
        public USBPrinter(string deviceName)
        {
            _deviceName=deviceName;
            if (string.IsNullOrWhiteSpace(_deviceName))
            {
                throw MessageException.GetException("打印机设备不能为空");
            }
            _context = Application.Context;
            _usbManager = GetManager(_context);
            this.Refresh();
        }
        /// <summary>
        /// Reading this has a side effect. Without permission, each read sends a new permission
        /// request and returns false. The user's answer arrives later as a broadcast, so only a
        /// later read can return true.
        /// </summary>
        public override bool CanPrint
                {
            get
            {
                var ret = _usbManager.HasPermission(_usbDevice);
                if (ret)
                {
                    return ret;
                }

                // 用来打开usb权限申请
                if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
                {
                    PendingIntent 

                        mPermissionIntent = PendingIntent.GetBroadcast(

                            _context, 0, new Intent("com.usb.printer.USB_PERMISSION").SetPackage(_context.PackageName),PendingIntentFlags.Mutable );
                    _usbManager.RequestPermission(_usbDevice, mPermissionIntent);
                }
                else
                {
                    PendingIntent

                        mPermissionIntent = PendingIntent.GetBroadcast(

                            _context, 0, new Intent("com.usb.printer.USB_PERMISSION"), 0);
                    _usbManager.RequestPermission(_usbDevice, mPermissionIntent);
                }

                return ret;
            }
        }

        public override string Name
        {
            get
            {
                return string.Empty;
            }
        }

        public override PrintPortType PortType
        {
            get { return PrintPortType.USB; }
        }

        /// <summary>
        /// Joins all strings with no separator and sends them as a single GBK-encoded buffer. If
        /// permission is missing, it queues a toast on the main thread and returns without printing
        /// or throwing.
        /// </summary>
        public override async Task Print(List<string> msgs, bool close = true)
        {
            if (!this.CanPrint)
            {
                MainThread.InvokeOnMainThreadAsync(async()=>
                {
                    double textSize;
                    ObjectExtend.TryParseDoubleForIdiom(14, out textSize);
                    await Toast.Make("UBS打印机未授权或未连接", ToastDuration.Long, textSize).Show();
                    return;
                });
                return;
            }
            // The finally block releases the interface and closes the connection even when Write
            // throws. This keeps the device from staying claimed between print calls.
            UsbDeviceConnection connection = null;
            try
            {
                connection = _usbManager.OpenDevice(_usbDevice);
                if (connection != null)
                {
                    // Passing true asks Android to detach any kernel driver holding the interface
                    // so this app can claim it.
                    connection.ClaimInterface(_usbInterface, true);
                    await this.Write(connection, string.Join("",msgs));
                }
                else
                {
                    throw MessageException.GetException("USB设备无法连接或未连接");
                }
            }
            finally
            {
                if (connection != null)
                {
                    connection.ReleaseInterface(_usbInterface);
                    connection.Close();
                }
            }
        }


        /// <summary>
        /// Concatenates the arrays in list order into one buffer. For example, arrays of 2 and 3
        /// bytes become a single 5-byte transfer. Permission and connection handling match the
        /// string overload.
        /// </summary>
        public override async Task Print(List<byte[]> msgs, bool close = true)
        {
            if (!this.CanPrint)
            {
                MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    double textSize;
                    ObjectExtend.TryParseDoubleForIdiom(14, out textSize);
                    await Toast.Make("UBS打印机未授权或未连接", ToastDuration.Long, textSize).Show();
                    return;
                });
                return;
            }
            List<byte> bytes = new List<byte>();
            UsbDeviceConnection connection = null;
            try
            {
                connection = _usbManager.OpenDevice(_usbDevice);
                if (connection != null)
                {
                    connection.ClaimInterface(_usbInterface, true);
                    foreach (var b in msgs)
                    {
                        bytes.AddRange(b);
                    }
                    await this.Write(connection, bytes.ToArray());
                    bytes.Clear();
                }
                else
                {
                    throw MessageException.GetException("USB设备无法连接或未连接");
                }
            }
            finally
            {
                if (connection != null)
                {
                    connection.ReleaseInterface(_usbInterface);
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Because of the as cast, this returns null if the service object is not a UsbManager.
        /// </summary>
        public static UsbManager GetManager(Context context)
        {
            return context.GetSystemService(Context.UsbService) as UsbManager;
        }

        /// <summary>
        /// Rescans attached devices and rebinds the cached fields. Calling it again after a printer
        /// is replugged or permission is granted picks up the current device. It throws when no
        /// match is found.
        /// </summary>
        public void Refresh()
        {
            if (this.Init() == true)
            {
                this.TryConnect();
            }
            else
            {
                throw MessageException.GetException("未找到UBS打印机");
            }
        }

        /// <summary>
        /// Does a trial open, claim and release to confirm the device can be reached. It returns
        /// quietly when permission is missing, so construction does not fail only for lack of
        /// permission.
        /// </summary>
        private void TryConnect()
        {
            if (!this.CanPrint)
            {
                return;
            }
            UsbDeviceConnection connection = null;
            try
            {
                connection = _usbManager.OpenDevice(_usbDevice);
                if (connection != null)
                {
                    connection.ClaimInterface(_usbInterface, true);
                }
                else
                {
                    throw MessageException.GetException("USB设备无法连接或未连接");
                }
            }
            finally
            {
                if (connection != null)
                {
                    connection.ReleaseInterface(_usbInterface);
                    connection.Close();
                }
            }
        }

        private Task Write(UsbDeviceConnection connection, string msg)
        {
            // The encoding name is looked up at runtime. Text outside GBK's repertoire is encoded
            // by the encoding's fallback rather than rejected here.
            byte[] bytes = System.Text.Encoding.GetEncoding("GBK").GetBytes(msg);
            return this.Write(connection, bytes);
        }

        private async Task Write(UsbDeviceConnection connection, byte[] bytes )
        {
            // The whole buffer goes out in one call with a 3000 ms timeout, with no chunking. A
            // short count fails, as does the -1 Android returns on error. For example, 64 of 120
            // bytes sent throws.
            int count = await connection.BulkTransferAsync(_usbEndpoint, bytes, bytes.Length, 3000);
            if (count != bytes.Length)
            {
                throw MessageException.GetException("USB打印数据发送失败");
            }
        }

        /// <summary>
        /// The first match wins at every level: the first device whose sign equals the name, then
        /// its first printer-class interface, then that interface's first bulk OUT endpoint. On
        /// false, the fields keep their previous values.
        /// </summary>
        private bool Init()
        {
            foreach (UsbDevice device in _usbManager.DeviceList.Values)
            {
                if (device.GetDeviceSign() == _deviceName)
                {
                    for (int i = 0; i < device.InterfaceCount; i++)
                    {
                        UsbInterface usbInterface = device.GetInterface(i);
                        if (usbInterface.InterfaceClass == UsbClass.ClassPrinter)//打印机
                        {
                            for (int j = 0; j < usbInterface.EndpointCount; j++)
                            {
                                UsbEndpoint point = usbInterface.GetEndpoint(j);
                                if (point.Type == UsbAddressing.XferBulk && point.Direction == UsbAddressing.Out)
                                {
                                    this._usbDevice = device;
                                    this._usbInterface = usbInterface;
                                    this._usbEndpoint = point;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 获取所有USB打印机
        /// </summary>
        /// <returns></returns>
        public static List<string> GetAllUsbPrinters()
        {
            // Uses the same interface and endpoint test as Init, so a still-attached entry from
            // this list passes the constructor's lookup. A sign is added once per qualifying
            // endpoint, so a device with two bulk OUT endpoints appears twice, and no duplicates
            // are removed.
            var manager = GetManager(Application.Context);
            IDictionary<string, UsbDevice> systemDevices = manager.DeviceList;
            List<string> printerDevices = new List<string>();
            foreach (UsbDevice device in systemDevices.Values)
            {
                for (int i = 0; i < device.InterfaceCount; i++)
                {
                    UsbInterface usbInterface = device.GetInterface(i);
                    if (usbInterface.InterfaceClass == UsbClass.ClassPrinter)//打印机
                    {
                        for (int j = 0; j < usbInterface.EndpointCount; j++)
                        {
                            UsbEndpoint point = usbInterface.GetEndpoint(j);
                            if (point.Type == UsbAddressing.XferBulk && point.Direction == UsbAddressing.Out)
                            {
                                printerDevices.Add(device.GetDeviceSign());
                            }
                        }
                    }
                }
            }
            return printerDevices;
        }
    }
}
