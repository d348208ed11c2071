// Stand-in for Plugin.Connectivity, which no registry serves: IsConnected reads the machine's network
// interfaces, as the plug-in reads the device's network state.
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new Connectivity();

        class Connectivity : IConnectivity
        {
            // Loopback counts: the school server may run on this machine.
            public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces()
                .Any(n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback);
        }
    }
}
