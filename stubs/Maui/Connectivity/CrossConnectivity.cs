// Stand-in for the Plugin.Connectivity package (not served): whether this machine has a network.
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new ConnectivityImplementation();
    }

    public interface IConnectivity
    {
        bool IsConnected { get; }
    }

    internal class ConnectivityImplementation : IConnectivity
    {
        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
    }
}
