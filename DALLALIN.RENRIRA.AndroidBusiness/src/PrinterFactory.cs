/*
 * Builds printers from a PrinterItem and caches them in one static dictionary, so repeated lookups
 * for the same device name or IP address return the same instance and its connection state.
 * GetPrinter maps the item's Port text to a port type and calls the matching getter.
 * GetTempPrinter uses the same mapping without caching. CloseAllPrinter closes every cached
 * printer but keeps the entries.
 */
using Android.Hardware.Usb;
using DALLALIN.RENRIRA.AndroidBusiness.Printers;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness;

public class PrinterFactory
{
    /// <summary>
    /// All port types share this dictionary, so a key used by one port type returns whichever
    /// printer was stored under it first.
    /// </summary>
    private static Dictionary<string, Printer> printers = new Dictionary<string, Printer>();
    public static void UsbInitPrinter(UsbDeviceAttachedParam param)
    {
        UsbInitPrinter(param.DeviceSign);
    }
    /// <summary>
    /// The first call creates the USBPrinter; later calls call Refresh on the cached one, which is
    /// skipped if the entry is not a USBPrinter. Exceptions are swallowed, so a failing constructor
    /// leaves nothing cached and GetUsbPrinter returns null.
    /// </summary>
    public static void UsbInitPrinter(string deviceName)
    {
        try
        {
            Printer? printer = printers.GetValueOrDefault(deviceName);
            if (printer == null)
            {
                printer = new USBPrinter(deviceName);
                printers.Add(deviceName, printer);
            }
            else
            {
                (printer as USBPrinter)?.Refresh();
            }
        }
        catch (Exception)
        {
        }
    }

    public static Printer GetSerialPrinter(string deviceName, int baudrate)
    {
        // The baud rate only applies when the entry is first created; later calls with a different
        // rate get the cached printer unchanged.
        if (!printers.ContainsKey(deviceName))
        {
            SerialPortPrinter printer = new SerialPortPrinter(deviceName, baudrate);
            printers.Add(deviceName, printer);
        }
        return printers[deviceName];
    }

    public static Printer? GetUsbPrinter(string deviceName)
    {
        UsbInitPrinter(deviceName);
        if (printers.ContainsKey(deviceName))
        {
            return printers[deviceName];
        }

        return null;
    }
    public static Printer? GetBluetoothPrinter(string deviceName)
    {
        if (!printers.ContainsKey(deviceName))
        {
            BluetoothPrinter printer = new BluetoothPrinter(deviceName);
            printers.Add(deviceName, printer);
        }

        return printers[deviceName];
    }
    public static Printer? GetNetPrinter(string ip)
    {
        if (!printers.ContainsKey(ip))
        {
            // The port is always 9100. A blank address makes the NetPrinter constructor throw, and
            // the exception propagates from here.
            NetPrinter printer = new NetPrinter(ip, 9100);
            printers.Add(ip, printer);
        }
        return printers[ip];
    }

    public static Printer? GetPrinter(PrinterItem printer)
    {
        try
        {
            // Enum.Parse accepts a member name or a numeric string, case-sensitively; an unknown
            // Port value throws, is caught, and gives null. For example, Port "COM" returns the
            // cached serial printer for SerialPort at 19200 baud.
            PrintPortType type = (PrintPortType)Enum.Parse(typeof(PrintPortType), printer.Port);
            if (type == PrintPortType.USB)
            {
                return GetUsbPrinter(printer.DriverName);
            }
            else if (type == PrintPortType.Net)
            {
                return GetNetPrinter(printer.IpAddress);
            }
            else if (type == PrintPortType.COM)
            {
                return GetSerialPrinter(printer.SerialPort, 19200);
            }
            else if (type == PrintPortType.Bluetooth)
            {
                return GetBluetoothPrinter(printer.DriverName);
            }
        }
        catch (Exception ex)
        {
            LogUtil.Error("获取打印机错误", ex);
            return null;
        }
        return null;
    }

    public static Printer? GetTempPrinter(PrinterItem printer)
    {
        // There is no try block here, so a bad Port value or a throwing constructor reaches the
        // caller. Each call returns a new, uncached instance.
        PrintPortType type = (PrintPortType)Enum.Parse(typeof(PrintPortType), printer.Port);
        if (type == PrintPortType.USB)
        {
            return new USBPrinter(printer.DriverName);
        }
        else if (type == PrintPortType.Net)
        {
            return new NetPrinter(printer.IpAddress, 9100);
        }
        else if (type == PrintPortType.COM)
        {
            return new SerialPortPrinter(printer.SerialPort, 19200);
        }
        else if (type == PrintPortType.Bluetooth)
        {
            return new BluetoothPrinter(printer.DriverName);
        }
        return null;
    }

    public static void CloseAllPrinter()
    {
        foreach (var item in printers.Values)
        {
            item.Close();
        }
    }

    protected static async void Alert(string msg)
    {
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            _ = ObjectExtend.TryParseDoubleForIdiom(14, out double toastTextSize);
            await CommunityToolkit.Maui.Alerts.Toast.Make(msg, CommunityToolkit.Maui.Core.ToastDuration.Long, toastTextSize).Show();
        });
    }
}
