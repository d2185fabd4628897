// Stand-in for the Plugin.DeviceInfo package (not served): the device's id and name, read from this machine.
namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }

    public interface IDeviceInfo
    {
        string Id { get; }

        string DeviceName { get; }
    }

    internal class DeviceInfoImplementation : IDeviceInfo
    {
        private const string MachineIdFile = "/etc/machine-id";

        public string Id => File.Exists(MachineIdFile) ? File.ReadAllText(MachineIdFile).Trim() : Environment.MachineName;

        public string DeviceName => Environment.MachineName;
    }
}
