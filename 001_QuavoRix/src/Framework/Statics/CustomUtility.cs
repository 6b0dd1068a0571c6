/*
 * Finds a local IPv4 address by scanning the network interfaces that are up and are not loopback.
 */
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

public static class CustomUtility
{
    // This machine's first IPv4 address other than loopback; 127.0.0.1 if there is none.
    public static string GetIPAddress()
    {
        // The first match wins, so with several active adapters the order from
        // GetAllNetworkInterfaces decides which address is returned.
        var address = NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(n => n.GetIPProperties().UnicastAddresses)
            .Select(a => a.Address)
            .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
        return address == null ? "127.0.0.1" : address.ToString();
    }
}
