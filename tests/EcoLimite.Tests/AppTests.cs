using System.Threading;
using Android.OS;
using Stubs;
using Xamarin.Forms;
using Xunit;
using Application = Xamarin.Forms.Application;
using AndroidSpecific = Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace EcoLimite.Tests;

// One class, so that the tests run one at a time: the stand-ins keep their state in statics.
public class AppTests
{
    const string Site = "https://app.belrevel.example";

    // Starts the app as the device does. Dialog answers run on the test's own thread, and what
    // an earlier test left posted (UtilDroid's 2 s reset) runs out first.
    static void Start(bool online = true)
    {
        SynchronizationContext.SetSynchronizationContext(null);
        Handler.MoveOn(2000);
        Phone.Launch(typeof(App).Assembly, online);
    }

    [Fact]
    public void LaunchOnlineShowsTheSiteWithoutANavigationBar()
    {
        Start();

        var navegacao = Assert.IsType<NavigationPage>(Application.Current.MainPage);
        var pagina = Assert.IsType<PaginaPrincipal>(navegacao.CurrentPage);
        Assert.False(NavigationPage.GetHasNavigationBar(pagina));
        Assert.Equal(Color.Black, pagina.BackgroundColor);
        Assert.Equal(AndroidSpecific.WindowSoftInputModeAdjust.Resize, AndroidSpecific.Application.GetWindowSoftInputModeAdjust(Application.Current));
        Assert.Equal(new[] { "Eco é o Limite", "web: " + Site }, Phone.Screen());
    }
}
