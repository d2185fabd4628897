/*
 * Holds the one UsbScanBox the app uses and forwards sound-prompt requests to it. UsbHibInit
 * replaces the box under a lock, and each Play method returns false while no box exists.
 */
using Android.Hardware.Usb;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using System;

namespace DALLALIN.RENRIRA.AndroidBusiness.Printers
{
    public class UsbHidFactory
    {
        private static UsbScanBox _usbScanBox = null!;
        static object _lock = new object();

        public static void UsbHibInit(UsbDeviceAttachedParam param)
        {
            // The lock stops two init calls from building boxes at once, and the old box is
            // disposed before a new one claims the device.
            lock (_lock)
            {
                try
                {
                    if (_usbScanBox != null)
                    {
                        _usbScanBox.Dispose();
                        _usbScanBox = null!;
                    }
                    // If the constructor throws because no matching device is found, the exception
                    // is swallowed and the field stays null, so the Play methods return false
                    // until a later init succeeds.
                    _usbScanBox = new UsbScanBox(param.DeviceSign);
                    _usbScanBox.StartListening();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 微信收款提示音
        /// </summary>
        /// <param name="amount">收款金额</param>
        /// <param name="balance">账户余额</param>
        /// <returns></returns>
        public static bool PlayWx(decimal amount, decimal balance = -1)
        {
            // A balance of -1, the default, leaves the balance out of the packet that the box
            // builds.
            if (_usbScanBox != null)
            {
                // The returned task is not awaited, so true means only that a box exists, not that
                // the packet was sent; the box itself skips sending when USB permission is
                // missing.
                _usbScanBox.PlayWx(amount, balance);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 支付宝收款提示音
        /// </summary>
        /// <param name="amount">收款金额</param>
        /// <param name="balance">账户余额</param>
        /// <returns></returns>
        public static bool PlayZfb(decimal amount, decimal balance = -1)
        {
            if (_usbScanBox != null)
            {
                _usbScanBox.PlayZfb(amount, balance);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 银联收款提示音
        /// </summary>
        /// <param name="amount">收款金额</param>
        /// <param name="balance">账户余额</param>
        /// <returns></returns>
        public static bool PlayYsf(decimal amount, decimal balance = -1)
        {
            if (_usbScanBox != null)
            {
                _usbScanBox.PlayYsf(amount, balance);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 直接播放提示音
        /// </summary>
        /// <param name="amount">收款金额</param>
        /// <param name="balance">账户余额</param>
        /// <returns></returns>
        public static bool Play(decimal amount, decimal balance = -1)
        {
            if (_usbScanBox != null)
            {
                _usbScanBox.Play(amount, balance);
                return true;
            }
            return false;
        }
    }
}
