/*
 * Shows a popup camera barcode scanner whose camera runs only while the popup is open. The first
 * detection with a non-empty value plays a success sound and closes the popup with that value as
 * its result. Tapping closes the popup with no result.
 */
using BarcodeScanning;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Common;
using System;
using System.Linq;
using System.Threading;

namespace DALLALIN.RENRIRA.SELVITIA.Client
{
    public partial class ScanQRCameraPage : Popup, IDisposable
    {
        /// <summary>
        /// One-way latch: once set it is never cleared, so each instance returns at most one
        /// scanned value.
        /// </summary>
        private bool hasBarcodeResult = false;
        public ScanQRCameraPage(Microsoft.Maui.Graphics.Size size)
        {
            InitializeComponent();
            this.Size = size;
            cameraBarcodeReaderView.CameraFacing = CameraFacing.Back;
            cameraBarcodeReaderView.CaptureQuality = CaptureQuality.Low;
            // The camera stays off until the Opened event fires.
            cameraBarcodeReaderView.CameraEnabled = false;
            cameraBarcodeReaderView.ViewfinderMode = true;
            cameraBarcodeReaderView.CurrentZoomFactor = 1f;
            // Closed 有可能一个 comp 多次显示，订阅先取消，避免重复订阅
            this.Opened -= Popup_Opened;
            this.Opened += Popup_Opened;
            this.Closed -= Popup_Closed;
            this.Closed += Popup_Closed;
        }

        private void Popup_Opened(object sender, PopupOpenedEventArgs e)
        {
            cameraBarcodeReaderView.CameraEnabled = true;
        }

        private void Popup_Closed(object sender, PopupClosedEventArgs e)
        {
            cameraBarcodeReaderView.CameraEnabled = false;
        }

        public void Dispose()
        {
            cameraBarcodeReaderView.CameraEnabled = false;
        }

        private async void BarcodesDetected(object sender, OnDetectionFinishedEventArg e)
        {
            // Ignores detections that arrive while the camera is off or after a value was taken.
            if (!cameraBarcodeReaderView.CameraEnabled || hasBarcodeResult)
            {
                return;
            }
            // 读取到的第一个码
            var displayValue = e.BarcodeResults.FirstOrDefault()?.DisplayValue;
            if (!displayValue.IsNullOrEmpty())
            {
                // Set before the sound await, so detections that arrive during playback are
                // dropped.
                hasBarcodeResult = true;
                var soundPlayer = IPlatformApplication.Current.Services.GetRequiredService<SoundPlayer>();
                await soundPlayer.PlayForScanSuccess(CancellationToken.None);
                // 关闭 popup，并附带编码
                this.Close(displayValue);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
        {
            // Closes without a value, so the caller gets no scan result.
            this.Close();
        }
    }
}
