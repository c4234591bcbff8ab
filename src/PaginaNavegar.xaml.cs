using EcoLimite.Classes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EcoLimite;

[XamlCompilation(XamlCompilationOptions.Compile)]
public class PaginaNavegar : ContentPage
{
    /// <summary>
    /// Only the Uri property is set here; HybridWebView copies it into Source, which loads the
    /// page.
    /// </summary>
    private HybridWebView browser = new HybridWebView();

    public PaginaNavegar(string url, string titulo)
    {
        Title = titulo;
        IconImageSource = null;
        NavigationPage.SetHasNavigationBar(this, true);
        browser.VerticalOptions = LayoutOptions.FillAndExpand;
        browser.HorizontalOptions = LayoutOptions.FillAndExpand;
        browser.Uri = url;
        Content = browser;
    }

}
