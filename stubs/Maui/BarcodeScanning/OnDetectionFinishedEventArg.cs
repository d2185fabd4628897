// Stand-in for the BarcodeScanning.Native.Maui package (not served): the barcodes found in one frame.
namespace BarcodeScanning
{
    public class OnDetectionFinishedEventArg : EventArgs
    {
        public IReadOnlySet<BarcodeResult> BarcodeResults { get; init; } = new HashSet<BarcodeResult>();
    }

    public class BarcodeResult
    {
        /// <summary>
        /// The barcode's text.
        /// </summary>
        public string DisplayValue { get; init; }
    }
}
