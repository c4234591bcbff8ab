#pragma warning disable CS0105
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#pragma warning restore CS0105

namespace EcoLimite {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("C:\\Dev\\App\\EcoLimiteApp\\SharedProject1\\App.xaml")]
    public partial class App : global::Xamarin.Forms.Application {
        
        private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::EcoLimite.App));
        }
    }
}
