// Stand-in for Xamarin.Forms' Android platform: Forms.Init, FormsAppCompatActivity and the web
// view's renderer. Nothing is drawn; Stubs.Phone reads the pages as the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Stubs;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// Both arguments are ignored here; Xamarin.Forms' Android Init keeps the activity as its
        /// context and sets up its renderers and services.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        // Timers and the main thread run on Handler's queue.
        class PlatformServices : IPlatformServices
        {
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// This stub always returns false, so every call counts as already on the main thread;
            /// Android compares the current thread's looper with the main one.
            /// </summary>
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

            public void BeginInvokeOnMainThread(Action action) => new Handler().Post(action);

            public void StartTimer(TimeSpan interval, Func<bool> callback) =>
                new Handler().PostDelayed(() =>
                {
                    if (callback())
                    {
                        StartTimer(interval, callback);
                    }
                }, (long)interval.TotalMilliseconds);

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            /// <summary>
            /// Every size gives 14 here, unlike Android, where the result depends on the NamedSize
            /// and the element type.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        Application application;

        // The system's dialog: Phone shows it, and a tap on one of its choices answers it.
        static FormsAppCompatActivity() =>
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName, (page, alert) =>
            {
                Phone.Alert = alert;
                Phone.Shown.Add($"alert: {alert.Title} / {alert.Message} [{alert.Accept}] [{alert.Cancel}]");
            });

        protected void LoadApplication(Application application)
        {
            this.application = application;
            application.DescendantAdded += (sender, e) => Attach(e.Element);
            foreach (var element in ((IElementController)application).Descendants())
            {
                Attach(element);
            }
        }

        static void Attach(Element element)
        {
            if (element is Page page)
            {
                page.IsPlatformEnabled = true;
            }
            if (element is WebView web && !WebViewRenderer.Of.ContainsKey(web))
            {
                new WebViewRenderer(web);
            }
        }

        /// <summary>
        /// The bool that SendBackButtonPressed returns is ignored here; Xamarin.Forms on Android
        /// goes on to the system's default back handling when the page does not handle the press.
        /// </summary>
        public override void OnBackPressed() => application.MainPage.SendBackButtonPressed();
    }

    // Loads an address by raising Navigating and, unless that is cancelled, Navigated, which
    // succeeds only while Connectivity reports internet access; keeps the pages loaded.
    public class WebViewRenderer : IWebViewDelegate
    {
        public static readonly Dictionary<WebView, WebViewRenderer> Of = new Dictionary<WebView, WebViewRenderer>();

        readonly WebView element;
        readonly List<string> history = new List<string>();

        public WebViewRenderer(WebView element)
        {
            this.element = element;
            Of[element] = this;
            element.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName)
                {
                    element.Source?.Load(this);
                }
            };
            ((IWebViewController)element).GoBackRequested += (sender, e) =>
            {
                history.RemoveAt(history.Count - 1);
                Navigated(WebNavigationEvent.Back, Url, WebNavigationResult.Success);
            };
            element.Source?.Load(this);
        }

        public string Url => history.LastOrDefault();

        public void LoadUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            ((IWebViewController)element).SendNavigating(navigating);
            if (navigating.Cancel)
            {
                return;
            }
            var online = Connectivity.NetworkAccess == NetworkAccess.Internet;
            if (online)
            {
                history.Add(url);
            }
            Navigated(WebNavigationEvent.NewPage, url, online ? WebNavigationResult.Success : WebNavigationResult.Failure);
        }

        /// <summary>
        /// Empty here, so HTML sources show nothing, unlike Android's renderer, which loads the
        /// HTML into the web view.
        /// </summary>
        public void LoadHtml(string html, string baseUrl)
        {
        }

        void Navigated(WebNavigationEvent kind, string url, WebNavigationResult result)
        {
            ((IWebViewController)element).CanGoBack = history.Count > 1;
            ((IWebViewController)element).SendNavigated(new WebNavigatedEventArgs(kind, new UrlWebViewSource { Url = url }, url, result));
        }
    }
}
