/*
 * Main page that shows the site inside a HybridWebView and tracks the current site address in url.
 * With no internet at startup it shows an offline notice and polls connectivity until it can load
 * url. A failed navigation swaps in a retry notice. Back presses follow site-specific rules and
 * fall back to the IUtil double-press exit on the main pages.
 */
using System;
using System.Linq;
using EcoLimite.Classes;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EcoLimite;

[XamlCompilation(XamlCompilationOptions.Compile)]
public class PaginaPrincipal : ContentPage
{
    /// <summary>
    /// Starts at the site root; the navigation handlers overwrite it, and back handling, retries
    /// and reconnects read it.
    /// </summary>
    private string url = "https://app.belrevel.example";
    private HybridWebView browser = new HybridWebView();

    public PaginaPrincipal()
    {
        Title = "Eco é o Limite";
        IconImageSource = null;
        BackgroundColor = Color.Black;
        NavigationPage.SetHasNavigationBar(this, false);

        this.browser.BackgroundColor = Color.Black;
        // Browser_Navigating keeps site addresses in the app and hands the others to the system.
        this.browser.Navigating += Browser_Navigating;
        this.browser.Navigated += Browser_Navigated;
        this.browser.VerticalOptions = LayoutOptions.FillAndExpand;
        this.browser.HorizontalOptions = LayoutOptions.FillAndExpand;
        // Checked only once, here; after this, only the timer, the navigation handlers and the
        // retry button change what is shown.
        if (!DependencyService.Get<INetworkConnection>().IsConnected)
        {
            var image = new Image
            {
                Margin = new Thickness(0,100,0,0),
                BackgroundColor = Color.Black,
                WidthRequest = 120,
                HeightRequest = 120,
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = ImageSource.FromFile("icon.png")
            };

            var label = new Label
            {
                Margin = new Thickness(0),
                TextColor = Color.White,
                BackgroundColor = Color.Black,
                Text = "Sem conexão com a internet!",
                FontSize = 20,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            var stack = new StackLayout
            {
                BackgroundColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { image, label }
            };

            Content = stack;
            // FromSeconds(.01) is 10 ms; the callback returns true while offline, so Forms repeats
            // it until a connection appears and it returns false.
            Device.StartTimer(TimeSpan.FromSeconds(.01), ConexaoInternet);
        }
        else
        {
            Content = browser;
            Navegar();
        }
    }

    /// <summary>
    /// Returning true suppresses the default back navigation; the async handler decides what
    /// happens instead.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        this.BackButtonPressed();
        return true;
    }

    public async void BackButtonPressed()
    {
        // If no branch below matches and the web view has no history, the press does nothing.
        var urlsPrincipais = new[] {
            "https://app.belrevel.example",
            "https://app.belrevel.example/Jogo",
            "https://app.belrevel.example/Account/Login",
            "https://app.belrevel.example/Account/Login?ReturnUrl=%2F"
        };
        // An offline or error notice is showing, so back goes straight to the exit handling.
        if (Content != this.browser)
        {
            DependencyService.Get<IUtil>().OnBackButtonPressed();
        }
        else if (this.url.StartsWith("https://app.belrevel.example/Quiz"))
        {
            // A quiz address ending in index=10 returns to the game page without asking; any other
            // quiz address asks for confirmation first.
            if (!this.url.EndsWith("index=10"))
            {
                var answer = await DisplayAlert("Eco é o Limite", "Deseja sair da partida?", "Sim", "Não");
                if (answer)
                {
                    this.browser.Source = "https://app.belrevel.example/Jogo";
                }
            }
            else
            {
                this.browser.Source = "https://app.belrevel.example/Jogo";
            }

        }
        else if(urlsPrincipais.Contains(url.TrimEnd('/')))
        {
            // url matched a main address after trailing slashes were trimmed, so the root followed
            // by "/" matches the bare root entry.
            DependencyService.Get<IUtil>().OnBackButtonPressed();
        }
        else if (this.browser.CanGoBack)
        {
            // Account management pages return to the game page instead of stepping back through
            // web history.
            if (this.url.StartsWith("https://app.belrevel.example/Account/Manage"))
            {
                this.browser.Source = "https://app.belrevel.example/Jogo";
            }               
            else
            {
                this.browser.GoBack();
            }                
        }
    }

    private bool ConexaoInternet()
    {
        var conexaoInternet = DependencyService.Get<INetworkConnection>().IsConnected;
        // Once online, reloads url into the web view and shows it; returning false then stops the
        // timer.
        if (conexaoInternet)
        {
            this.browser.Source = string.Empty;
            this.browser.Source = this.url;
            this.Content = this.browser;
        }
        return !conexaoInternet;
    }

    /// <summary>
    /// Replaces Content with a notice and a retry button; any exception while building it is
    /// ignored.
    /// </summary>
    private void CriarAviso()
    {
        try
        {
            var image = new Image
            {
                Margin = new Thickness(0,100,0,30),
                HeightRequest = 120,
                WidthRequest = 120,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = ImageSource.FromFile("icon.png")
            };

            var label = new Label
            {
                Text = "Não foi possivel acessar o sistema!",
                FontSize = 20,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center
            };

            var button = new Button
            {
                Text = "Tentar novamente"
            };

            // Retry puts the web view back and reloads url through Navegar.
            button.Clicked += (s, e) => {
                this.Content = browser;
                Navegar();
            };

            var stack = new StackLayout
            {
                BackgroundColor = Color.Black,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Padding = 20,
                Children = { image, label, button }
            };

            Content = stack;
        }
        catch { }
    }

    private void Browser_Navigated(object sender, WebNavigatedEventArgs e)
    {
        // Any result other than Success shows the notice; url then holds the address that failed,
        // so a retry reloads it.
        if (e.Result != WebNavigationResult.Success)
        {
            CriarAviso();
        }
        else
        {
            this.url = e.Url;
        }
    }

    private async void Browser_Navigating(object sender, WebNavigatingEventArgs e)
    {
        try
        {

            //Deixa carregar a URL no proprio aplicativo caso a URL seja do sistema
            if (e.Url.StartsWith("https://app.belrevel.example"))
            {
                // Recorded before loading finishes, so back handling sees the target address even
                // if Navigated has not fired yet.
                this.url = e.Url;
            }
            else
            {
                // Cancel is set before the first await, so the web view sees it when the handler
                // returns; the launches below finish later.
                e.Cancel = true;
                // Empty addresses and about:blank are cancelled without opening anything.
                if (!string.IsNullOrWhiteSpace(e.Url))
                {
                    if (e.Url.Equals("about:blank"))
                    {
                        return;
                    }

                    try
                    {

                        if (e.Url.Contains("instagram"))
                        {
                            // Addresses containing this word are replaced by a fixed app link. If
                            // either launch throws, the catch retries with the original address,
                            // and a further exception is swallowed by the outer catch.
                            await Launcher.TryOpenAsync(new Uri("instagram://user?username=belrevelsistemas"));
                        }
                        else
                        {
                            await Launcher.TryOpenAsync(new Uri(e.Url));
                        }

                    }
                    catch (Exception)
                    {
                        await Launcher.TryOpenAsync(new Uri(e.Url));
                    }
                }
            }
        }
        catch (Exception) {}
    }

    /// <summary>
    /// Called from the constructor and the retry button; any exception is swallowed, which leaves
    /// the current content showing.
    /// </summary>
    public void Navegar()
    {
        try
        {
            this.browser.Source = this.url;
            // Runs the same filter by hand for the initial URL, which is set before the web view
            // has a renderer to raise Navigating.
            Browser_Navigating(browser, new WebNavigatingEventArgs(WebNavigationEvent.NewPage, browser.Source, this.url));
        }
        catch (Exception)
        {

        }
    }

}
