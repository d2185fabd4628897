// Stand-in for the BarcodeScanning.Native.Maui package (not served): the camera permission request.
namespace BarcodeScanning
{
    public static class Methods
    {
        /// <summary>
        /// Asks for the camera permission; false: no camera is attached here.
        /// </summary>
        public static Task<bool> AskForRequiredPermissionAsync()
        {
            return Task.FromResult(false);
        }
    }
}
