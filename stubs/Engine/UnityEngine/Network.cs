// Stand-in of the Unity engine: Network.player (NetworkPlayer.ipAddress from this machine's interfaces).
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
    public static class Network
    {
        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(FindAddress()); }
        }

        /// <summary>"0.0.0.0" while EngineServices says offline, else the first IPv4 address of an interface that is up
        /// (loopback only when it is the sole one).</summary>
        private static string FindAddress()
        {
            if (EngineServices.InternetReachability == NetworkReachability.NotReachable)
                return "0.0.0.0";
            string loopback = "0.0.0.0";
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    continue;
                foreach (UnicastIPAddressInformation address in nic.GetIPProperties().UnicastAddresses)
                {
                    if (address.Address.AddressFamily != AddressFamily.InterNetwork)
                        continue;
                    if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                        return address.Address.ToString();
                    loopback = address.Address.ToString();
                }
            }
            return loopback;
        }
    }

    public struct NetworkPlayer
    {
        private readonly string m_Address;

        internal NetworkPlayer(string address)
        {
            m_Address = address;
        }

        public string ipAddress
        {
            get { return m_Address; }
        }
    }
}
