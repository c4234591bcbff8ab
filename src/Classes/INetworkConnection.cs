/*
 * Read-only connection flags; the tests fetch them through DependencyService.
 */
namespace EcoLimite.Classes;

public interface INetworkConnection
{
    bool IsConnected { get; }
    bool ConexaoWifi { get; }
}
