/*
 * A single back-key callback with no arguments or result.
 */
namespace EcoLimite.Classes;

public interface IUtil
{
    void OnBackButtonPressed();
}
