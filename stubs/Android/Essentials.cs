// Stand-in for Xamarin.Essentials' device parts: the network state, which the device's switch
// sets, and the system launcher, which Stubs.Phone shows.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Stubs;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public enum ConnectionProfile
    {
        Unknown,
        Bluetooth,
        Cellular,
        Ethernet,
        WiFi
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; }
        public static IEnumerable<ConnectionProfile> ConnectionProfiles { get; set; } = new ConnectionProfile[0];
    }

    public static class Launcher
    {
        public static Task<bool> TryOpenAsync(Uri uri)
        {
            Phone.Shown.Add("opens: " + uri.OriginalString);
            return Task.FromResult(true);
        }
    }
}
