/*
 * Listens for USB attach and detach broadcasts and for two custom permission-result broadcasts,
 * showing a toast for each and reporting attached devices to a callback. Register subscribes this
 * receiver on the application context, and UnRegister removes it. OnReceive takes the UsbDevice
 * from the intent and decides the event by its action string. For an attach, it scans the device's
 * interfaces for a printer or HID class and passes the matching type to the callback.
 */
using Android.Content;
using Android.Hardware.Usb;
using Android.OS;
using CommunityToolkit.Maui.Alerts;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness.Printers
{
    public class UsbDeviceBroadcastReceiver : BroadcastReceiver
    {
        /// <summary>
        /// 上下文
        /// </summary>
        private Context _context = null!;

        /// <summary>
        /// 设备插入或拔出后的回调
        /// </summary>
        private Action<UsbDeviceAttachedParam>? _deviceAttachedCallback;


        /// <summary>
        /// The callback may be null; in that case attach events only show toasts.
        /// </summary>
        public UsbDeviceBroadcastReceiver(Action<UsbDeviceAttachedParam>? deviceAttachedCallback = null)
        {
            _context = Android.App.Application.Context;
            _deviceAttachedCallback = deviceAttachedCallback;
        }

        /// <summary>
        /// 注册
        /// </summary>
        public void Register()
        {
            //需要过滤的动作
            IntentFilter filter = new IntentFilter();
            // These two action strings must match the Intent actions used for USB permission
            // requests; UsbScanBox.HasPermission sends the HID one.
            filter.AddAction("com.usb.printer.USB_PERMISSION");
            filter.AddAction("com.usb.hid.USB_PERMISSION");
            filter.AddAction(UsbManager.ActionUsbDeviceDetached);//拔出USB
            filter.AddAction(UsbManager.ActionUsbDeviceAttached);//插入USB
            // From API 33 the receiver is registered with NotExported, so other apps cannot send
            // broadcasts to it.
            if ((int)Build.VERSION.SdkInt >= 33) // Android 13 or higher
            {
                _context.RegisterReceiver(this, filter, ReceiverFlags.NotExported);
            }
            else
            {
                _context.RegisterReceiver(this, filter);
            }
        }

        /// <summary>
        /// 取消注册
        /// </summary>
        public void UnRegister()
        {
            try
            {
                // Unregistering a receiver that is not registered throws on Android; the catch
                // turns that into a log entry.
                _context.UnregisterReceiver(this);
            }
            catch (Exception ex)
            {
                LogUtil.Error("UsbPrintBroadcastReceiver->UnRegister error", ex);
            }
        }

        /// <summary>
        /// 广播接收用于监听USB事件
        /// </summary>
        /// <param name="context"></param>
        /// <param name="intent"></param>
        public override void OnReceive(Context? context, Intent? intent)
        {
            //获取广播动作
            string? action = intent?.Action;
            //获取到usb设备
            UsbDevice? device = null;
            // On API 33 and later the typed GetParcelableExtra overload is used; older levels use
            // the untyped call and cast the result.
            if ((int)Build.VERSION.SdkInt >= 33) // Build.VERSION_CODES.TIRAMISU是Android 13
            {
                device = intent?.GetParcelableExtra(UsbManager.ExtraDevice, Java.Lang.Class.FromType(typeof(UsbDevice))) as UsbDevice;
            }
            else
            {
                device = intent?.GetParcelableExtra(UsbManager.ExtraDevice) as UsbDevice;
            }
            // An intent that carries no UsbDevice extra is ignored, whatever its action.
            if (device == null)
            {
                return;
            }
            float fontSize = 14;
            //用户选择对话框操作事件回调结果处理
            //确认
            if ("com.usb.printer.USB_PERMISSION".Equals(action))
            {
                // The grant flag defaults to false when it is absent, so a missing extra reads as
                // a denial.
                if (intent!.GetBooleanExtra(UsbManager.ExtraPermissionGranted, false))
                {
                    Toast.Make($"USB打印机已授权", CommunityToolkit.Maui.Core.ToastDuration.Long, fontSize).Show();
                    Console.WriteLine("USB打印机已授权");
                }
                else
                {
                    Toast.Make($"USB打印机被拒绝", CommunityToolkit.Maui.Core.ToastDuration.Long, fontSize).Show();
                    Console.WriteLine("USB打印机被拒绝");
                }
            }
            // This starts a separate if chain that is not linked to the printer-permission branch
            // above; because the action strings differ, at most one branch still runs per intent.
            if ("com.usb.hid.USB_PERMISSION".Equals(action))
            {
                if (intent!.GetBooleanExtra(UsbManager.ExtraPermissionGranted, false))
                {
                    Toast.Make($"USB HID设备已授权", CommunityToolkit.Maui.Core.ToastDuration.Long, fontSize).Show();
                    Console.WriteLine("USB HID设备已授权");
                }
                else
                {
                    Toast.Make($"USB HID设备被拒绝", CommunityToolkit.Maui.Core.ToastDuration.Long, fontSize).Show();
                    Console.WriteLine("USB HID设备被拒绝");
                }
            }
            //已拔出
            else if (UsbManager.ActionUsbDeviceDetached == action)
            {
                Toast.Make($"USB设备已拨出", CommunityToolkit.Maui.Core.ToastDuration.Long, fontSize).Show();
            }
            //已插入
            else if (UsbManager.ActionUsbDeviceAttached == action)
            {
                // Interfaces are checked in order, and the first printer or HID interface decides
                // the type. The callback then fires once and the loop stops. A device with neither
                // class produces no toast and no callback.
                for (int i = 0; i < device.InterfaceCount; i++)
                {
                    UsbInterface? usbInterface = device.GetInterface(i);
                    //打印机
                    if (usbInterface!.InterfaceClass == UsbClass.Printer)
                    {
                        Toast.Make($"新USB打印机插入", CommunityToolkit.Maui.Core.ToastDuration.Long, fontSize).Show();
                        _deviceAttachedCallback?.Invoke(new UsbDeviceAttachedParam()
                        {
                            DeviceType = UsbDeviceType.Printer,
                            DeviceSign = device.GetDeviceSign(),
                        });
                        break;
                    }
                    //HID
                    else if (usbInterface.InterfaceClass == UsbClass.Hid)
                    {
                        Toast.Make($"新USB Hid设备插入", CommunityToolkit.Maui.Core.ToastDuration.Long, fontSize).Show();
                        _deviceAttachedCallback?.Invoke(new UsbDeviceAttachedParam()
                        {
                            DeviceType = UsbDeviceType.Hid,
                            DeviceSign = device.GetDeviceSign()
                        });
                        break;
                    }
                }
            }
        }
    }
}
