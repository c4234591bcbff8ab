/*
 * Android INetworkConnection registered with DependencyService, reading Xamarin.Essentials
 * connectivity on every property access.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Linq;
using EcoLimite.Classes;
using System.Net.Sockets;

[assembly: Dependency(typeof(EcoLimite.Droid.NetworkConnection))]
namespace EcoLimite.Droid
{
    public class NetworkConnection : INetworkConnection
    {
        public bool IsConnected => Connectivity.NetworkAccess == NetworkAccess.Internet;
        public bool ConexaoWifi 
        { 
            get
            {
                var acessInternet = Connectivity.NetworkAccess;
                var listaConectados = Connectivity.ConnectionProfiles;
                // True only when internet access is reported and WiFi is among the active
                // profiles, so mobile data alone gives false.
                return acessInternet == NetworkAccess.Internet && listaConectados.Contains(ConnectionProfile.WiFi);
            }
        } 
    }
}
