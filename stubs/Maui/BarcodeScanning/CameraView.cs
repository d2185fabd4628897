// Stand-in for the BarcodeScanning.Native.Maui package (not served): the camera view that reads
// barcodes (XAML scanner:CameraView). No camera is attached here, so no detection is ever reported.
namespace BarcodeScanning
{
    public class CameraView : View
    {
        public CameraFacing CameraFacing { get; set; }

        public CaptureQuality CaptureQuality { get; set; }

        /// <summary>
        /// Whether the camera runs.
        /// </summary>
        public bool CameraEnabled { get; set; }

        public bool ViewfinderMode { get; set; }

        public float CurrentZoomFactor { get; set; }

        /// <summary>
        /// Raised after each frame the camera has read, with the barcodes found in it.
        /// </summary>
        public event EventHandler<OnDetectionFinishedEventArg> OnDetectionFinished;
    }

    public enum CameraFacing
    {
        Back,
        Front
    }

    public enum CaptureQuality
    {
        Lowest,
        Low,
        Medium,
        High,
        Highest
    }
}
