/*
 * Finds the machine's local IPv4 address by scanning network interfaces that are up and not
 * loopback and taking the first IPv4 unicast address. SystemInfoEx.GetLocalAddrOfNetCard only
 * forwards to it.
 */
namespace VPCommonTool
{
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;

    public static class IPHelper
    {
        /// <summary>The first IPv4 address of a working network card that is not the loopback; else 127.0.0.1.</summary>
        public static string GetLocalIP()
        {
            // Interfaces are searched in the order the system lists them, so with several working
            // cards the first one listed wins. IPv6 addresses are skipped.
            var address = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address)
                .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return (address ?? IPAddress.Loopback).ToString();
        }
    }

    public static class SystemInfoEx
    {
        public static string GetLocalAddrOfNetCard()
        {
            return IPHelper.GetLocalIP();
        }
    }
}
