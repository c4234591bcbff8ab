// Stand-in for the phone around the app: it launches the activity marked MainLauncher as Android
// does, works the network switch, the back key, links and taps, and shows the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.OS;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Application = Xamarin.Forms.Application;

namespace Stubs
{
    public static class Phone
    {
        // What the system showed since the screen was last read: toasts, dialogs, the launcher.
        public static readonly List<string> Shown = new List<string>();
        public static AlertArguments Alert;
        public static int? ExitCode;
        public static Activity Activity;

        public static void Launch(Assembly app, bool online)
        {
            Handler.Clear();
            Shown.Clear();
            Alert = null;
            ExitCode = null;
            SetNetwork(online);
            var type = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Activity = (Activity)Activator.CreateInstance(type);
            Activity.Create(null);
        }

        /// <summary>
        /// Online always means Wi-Fi here, though a real device may be online over cellular only.
        /// </summary>
        public static void SetNetwork(bool online)
        {
            Connectivity.NetworkAccess = online ? NetworkAccess.Internet : NetworkAccess.None;
            Connectivity.ConnectionProfiles = online ? new[] { ConnectionProfile.WiFi } : new ConnectionProfile[0];
        }

        public static Page Page => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        // The page follows a link by itself: its Source stays as it was.
        public static void Open(string url)
        {
            if (Page is ContentPage { Content: WebView web })
            {
                WebViewRenderer.Of[web].LoadUrl(url);
            }
        }

        public static void Tap(string text)
        {
            var alert = Alert;
            if (alert != null && (text == alert.Accept || text == alert.Cancel))
            {
                Alert = null;
                alert.SetResult(text == alert.Accept);
                return;
            }
            var button = ((IElementController)Page).Descendants().OfType<Button>().FirstOrDefault(b => b.Text == text);
            ((IButtonController)button)?.SendClicked();
        }

        public static List<string> Screen()
        {
            var lines = new List<string> { Page.Title };
            foreach (var element in ((IElementController)Page).Descendants())
            {
                switch (element)
                {
                    case WebView web:
                        lines.Add("web: " + WebViewRenderer.Of[web].Url);
                        break;
                    case Image image:
                        lines.Add("image: " + ((FileImageSource)image.Source).File);
                        break;
                    case Label label:
                        lines.Add("label: " + label.Text);
                        break;
                    case Button button:
                        lines.Add("button: " + button.Text);
                        break;
                }
            }
            lines.AddRange(Shown);
            Shown.Clear();
            return lines;
        }
    }
}
