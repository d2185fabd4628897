/*
 * Shows a camera popup sized to the main display and returns the scanned text. If any step throws,
 * it shows an error snackbar and returns an empty string instead.
 */
using BarcodeScanning;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using MudBlazor;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Common;

public class BarcodeReader
{
    public async Task<string> Scanning()
    {
        try
        {
            await Methods.AskForRequiredPermissionAsync();

            // Pixel sizes are divided by density to give device-independent units, e.g. 1080 px at
            // density 3 gives a width of 360.
            double width = Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Width /
                           Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Density;
            double height = Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Height /
                            Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Density;

            using var page = new ScanQRCameraPage(new Microsoft.Maui.Graphics.Size(width, height));


            // The popup result is cast with as, so any non-string result comes back as null.
            return await Microsoft.Maui.Controls.Application.Current.Windows[0].Page.ShowPopupAsync(page) as string;
        }
        catch (Exception e)
        {
            IPlatformApplication.Current.Services.GetService<ISnackbar>().Add($"不支持扫码[{e.Message}]", Severity.Error);
            return string.Empty;
        }
    }
}
