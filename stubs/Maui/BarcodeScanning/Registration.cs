// Stand-in for the BarcodeScanning.Native.Maui package (not served): turns the camera view on.
namespace BarcodeScanning
{
    public static class Registration
    {
        public static MauiAppBuilder UseBarcodeScanning(this MauiAppBuilder builder)
        {
            return builder;
        }
    }
}
