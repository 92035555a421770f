// Stand-in of the Plugin.Connectivity plug-in (no registry serves it here): the machine's network state,
// unless the device's `network off` has switched the phone's network off.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        /// <summary>The phone's network switch (the device's `network on|off`); on unless switched off.</summary>
        public bool NetworkOn { get; set; } = true;

        public bool IsConnected
        {
            get { return NetworkOn && NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up); }
        }
    }
}
