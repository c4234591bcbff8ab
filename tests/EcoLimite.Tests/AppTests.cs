using System.Collections.Generic;
using System.Threading;
using Android.OS;
using EcoLimite.Classes;
using Stubs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using Application = Xamarin.Forms.Application;
using AndroidSpecific = Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace EcoLimite.Tests;

// One class, so that the tests run one at a time: the stand-ins keep their state in statics.
public class AppTests
{
    /// <summary>
    /// The site root. Web appends a path to it, and the empty path gives the address the main page
    /// loads at launch.
    /// </summary>
    const string Site = "https://app.belrevel.example";
    /// <summary>
    /// The screen line for the toast that a back press shows when it neither navigates nor asks; a
    /// second press within two seconds exits instead.
    /// </summary>
    const string Toast = "toast: Pressione mais uma vez para fechar o aplicativo";

    // The main page's screen with the web view on the site's address at path.
    static string[] Web(string path) => new[] { "Eco é o Limite", "web: " + Site + path };

    // Starts the app as the device does. Dialog answers run on the test's own thread, and what
    // an earlier test left posted (UtilDroid's 2 s reset) runs out first.
    static void Start(bool online = true)
    {
        // Drops xunit's context, so an await on a dialog's answer does not post its continuation
        // there. The screen read that follows a Tap depends on that continuation having run.
        SynchronizationContext.SetSynchronizationContext(null);
        // Handler.Clear in Launch would drop the earlier test's pending reset unrun, leaving its
        // state set. Running the reset first keeps that state from carrying into the next launch.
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
        // Online at launch, the screen holds only the title and the web view on the site root,
        // with no toast or dialog lines.
        Assert.Equal(Web(""), Phone.Screen());
    }

    [Fact]
    public void OfflineStartShowsTheNoticeUntilTheNetworkIsBack()
    {
        Start(online: false);
        var aviso = new[] { "Eco é o Limite", "image: icon.png", "label: Sem conexão com a internet!" };
        Assert.Equal(aviso, Phone.Screen());
        // A second later, with the network still off, the notice is unchanged.
        Handler.MoveOn(1000);
        Assert.Equal(aviso, Phone.Screen());

        Phone.SetNetwork(true);
        // Within 10 ms of the network coming back, the web view returns on the site root.
        Handler.MoveOn(10);
        Assert.Equal(Web(""), Phone.Screen());

        // The poll has stopped: it would put the web view back over a later failure's notice.
        Phone.SetNetwork(false);
        // Opened while offline, this address fails to load, which puts up the retry notice that is
        // checked below.
        Phone.Open(Site + "/Jogo");
        Phone.SetNetwork(true);
        Handler.MoveOn(1000);
        Assert.Contains("button: Tentar novamente", Phone.Screen());
    }

    [Fact]
    public void RetryAfterAFailedLoadLoadsTheAddressThatFailed()
    {
        Start();
        Phone.SetNetwork(false);
        Phone.Open(Site + "/Ranking");
        // A back press on the failure notice only adds the exit toast; the notice and its retry
        // button stay.
        Phone.Activity.OnBackPressed();
        Assert.Equal(new[] { "Eco é o Limite", "image: icon.png", "label: Não foi possivel acessar o sistema!", "button: Tentar novamente", Toast }, Phone.Screen());

        Phone.SetNetwork(true);
        // Retry reloads /Ranking, the address that failed, not the site root the web view started
        // on.
        Phone.Tap("Tentar novamente");
        Assert.Equal(Web("/Ranking"), Phone.Screen());
    }

    [Fact]
    public void BackKeyFollowsTheAddressShown()
    {
        Start();
        // The screen after a back press from a quiz page: the web view stays where it is, and a
        // dialog asks whether to leave the match.
        var partida = new[] { "Eco é o Limite", "web: " + Site + "/Quiz?id=1", "alert: Eco é o Limite / Deseja sair da partida? [Sim] [Não]" };
        Phone.Open(Site + "/Quiz?id=1");
        Phone.Activity.OnBackPressed();
        Assert.Equal(partida, Phone.Screen());
        // Não keeps the quiz page, and the next back press asks again.
        Phone.Tap("Não");
        Phone.Activity.OnBackPressed();
        Assert.Equal(partida, Phone.Screen());
        // Sim goes to /Jogo, not to the site root that came before the quiz in history.
        Phone.Tap("Sim");
        Assert.Equal(Web("/Jogo"), Phone.Screen());

        // With index=10 in the query, back goes straight to /Jogo without the dialog.
        Phone.Open(Site + "/Quiz?id=1&index=10");
        Phone.Activity.OnBackPressed();
        Assert.Equal(Web("/Jogo"), Phone.Screen());

        Phone.Open(Site + "/Ranking");
        Phone.Open(Site + "/Account/Manage/Email");
        // From account management, back goes to /Jogo, not to /Ranking, the page opened just
        // before it.
        Phone.Activity.OnBackPressed();
        Assert.Equal(Web("/Jogo"), Phone.Screen());

        Phone.Open(Site + "/Ranking");
        Phone.Open(Site + "/Ajuda");
        // From /Ajuda, back follows the history to /Ranking.
        Phone.Activity.OnBackPressed();
        Assert.Equal(Web("/Ranking"), Phone.Screen());

        Phone.Open(Site + "/Account/Login");
        // From the login page, back neither navigates nor asks; it only shows the exit toast.
        Phone.Activity.OnBackPressed();
        Assert.Equal(new[] { "Eco é o Limite", "web: " + Site + "/Account/Login", Toast }, Phone.Screen());
    }

    [Fact]
    public void SecondBackPressWithinTwoSecondsExits()
    {
        Start();
        Phone.Activity.OnBackPressed();
        Assert.Contains(Toast, Phone.Screen());
        // After 2000 ms the first press no longer counts, so this press shows the toast again
        // instead of exiting.
        Handler.MoveOn(2000);
        Phone.Activity.OnBackPressed();
        Assert.Contains(Toast, Phone.Screen());
        Assert.Null(Phone.ExitCode);

        // At 1999 ms, one short of the window, the second press ends the app with code 0.
        Handler.MoveOn(1999);
        Phone.Activity.OnBackPressed();
        Assert.Equal(0, Phone.ExitCode);
    }

    [Fact]
    public void LinksLeavingTheSiteGoToTheSystemLauncher()
    {
        Start();
        Phone.Open("https://www.instagram.com/belrevel");
        Phone.Open("https://example.org/pagina");
        Phone.Open("about:blank");
        Assert.Equal(new[] { "Eco é o Limite", "web: " + Site, "opens: instagram://user?username=belrevelsistemas", "opens: https://example.org/pagina" }, Phone.Screen());
    }

    [Fact]
    public void NetworkConnectionCountsOnlyFullInternet()
    {
        Start();
        var rede = DependencyService.Get<INetworkConnection>();
        Assert.True(rede.IsConnected && rede.ConexaoWifi);

        // Cellular still counts as connected; only the Wi-Fi flag depends on the profile list.
        Connectivity.ConnectionProfiles = new[] { ConnectionProfile.Cellular };
        Assert.True(rede.IsConnected);
        Assert.False(rede.ConexaoWifi);

        Connectivity.ConnectionProfiles = new[] { ConnectionProfile.WiFi };
        // Constrained access counts as not connected, and a Wi-Fi profile then does not make
        // ConexaoWifi true either.
        Connectivity.NetworkAccess = NetworkAccess.ConstrainedInternet;
        Assert.False(rede.IsConnected || rede.ConexaoWifi);
    }

    [Fact]
    public void HybridWebViewRelaysDataOnlyToARegisteredCallback()
    {
        Start();
        var recebidos = new List<string>();
        var browser = new HybridWebView();
        // Data is dropped before a callback is registered and after Cleanup. Null is dropped even
        // while a callback is registered, so only "dados" arrives.
        browser.InvokeAction("antes");
        browser.RegisterAction(recebidos.Add);
        browser.InvokeAction(null);
        browser.InvokeAction("dados");
        browser.Cleanup();
        browser.InvokeAction("depois");
        Assert.Equal(new[] { "dados" }, recebidos);
    }

    [Fact]
    public void PaginaNavegarShowsItsAddressWithANavigationBar()
    {
        Start();
        // Pushed over the main page, this page keeps its navigation bar and shows the given title
        // as the screen's first line.
        var pagina = new PaginaNavegar(Site + "/Regulamento", "Regulamento");
        Application.Current.MainPage.Navigation.PushAsync(pagina);

        Assert.True(NavigationPage.GetHasNavigationBar(pagina));
        Assert.Equal(new[] { "Regulamento", "web: " + Site + "/Regulamento" }, Phone.Screen());
    }
}
