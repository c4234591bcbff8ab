/*
 * Sets the first screen: on iOS the main page is shown directly; on other platforms the soft
 * keyboard is set to resize the window, and the page sits inside a navigation stack.
 */
using Xamarin.Forms;

namespace EcoLimite;
public partial class App : Application
{
    public App()
    {
        InitializeComponent();
        if (Device.RuntimePlatform == "iOS")
        {
            MainPage = new PaginaPrincipal();
        }
        else
        {
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this,
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);

            MainPage = new NavigationPage(new PaginaPrincipal());
        }
    }

}
