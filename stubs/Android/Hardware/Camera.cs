// Stand-in for Mono.Android's Android.Hardware.Camera (the old camera API): opens a camera and
// streams its preview frames. This machine has no camera: Open fails the way Android's does when the
// camera service cannot connect.
using Android.Graphics;

namespace Android.Hardware
{
    public class Camera : Java.Lang.Object
    {
        private readonly Parameters _parameters = new Parameters();

        private Camera()
        {
        }

        public static int NumberOfCameras => 0;

        /// <summary>
        /// Opens camera cameraId; throws when there is no such camera.
        /// </summary>
        public static Camera Open(int cameraId)
        {
            throw new Java.Lang.RuntimeException("Fail to connect to camera service");
        }

        public Parameters GetParameters() => _parameters;

        public void SetParameters(Parameters parameters)
        {
        }

        public void SetPreviewTexture(SurfaceTexture surfaceTexture)
        {
        }

        public void SetPreviewCallback(IPreviewCallback cb)
        {
        }

        public void StartPreview()
        {
        }

        public void StopPreview()
        {
        }

        public void Release()
        {
        }

        /// <summary>
        /// Gets each preview frame (NV21 bytes by default).
        /// </summary>
        public interface IPreviewCallback
        {
            void OnPreviewFrame(byte[] data, Camera camera);
        }

        /// <summary>
        /// Camera settings: preview size and format, flash, focus and white balance.
        /// </summary>
        public class Parameters : Java.Lang.Object
        {
            public const string FlashModeOff = "off";

            public const string FocusModeAuto = "auto";

            public const string FocusModeContinuousPicture = "continuous-picture";

            public const string WhiteBalanceAuto = "auto";

            public int PreviewWidth { get; private set; }

            public int PreviewHeight { get; private set; }

            public ImageFormatType PreviewFormat { get; set; } = ImageFormatType.Nv21;

            public string FlashMode { get; set; }

            public string FocusMode { get; set; }

            public string WhiteBalance { get; set; }

            public IList<string> SupportedFlashModes { get; } = new List<string> { FlashModeOff };

            public IList<string> SupportedFocusModes { get; } = new List<string> { FocusModeAuto };

            public IList<string> SupportedWhiteBalance { get; } = new List<string> { WhiteBalanceAuto };

            public void SetPreviewSize(int width, int height)
            {
                PreviewWidth = width;
                PreviewHeight = height;
            }
        }
    }
}
