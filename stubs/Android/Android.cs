// Stand-in for the Android API that src/Droid calls: no Android runs here. The activity is
// started by the device (stubs/Device) or a test, Handler's queue runs on a clock that they move
// on, and toasts and the process's end go to Stubs.Phone, which shows them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Stubs;

namespace Android.App
{
    public class Activity : Context
    {
        // Android's start of the activity, for the device.
        public void Create(Bundle bundle) => OnCreate(bundle);

        protected virtual void OnCreate(Bundle savedInstanceState) => Application.Context = this;

        public virtual void OnBackPressed()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Application
    {
        public static Context Context { get; internal set; }
    }
}

namespace Android.Content
{
    public class Context
    {
    }

    public class Intent
    {
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    // The main thread's queue: what is posted runs once the clock reaches its time.
    public class Handler
    {
        static readonly List<(long At, Action Run)> queue = new List<(long At, Action Run)>();

        public static long Now { get; private set; }

        public bool Post(Action action) => PostDelayed(action, 0);

        public bool PostDelayed(Action action, long delayMillis)
        {
            queue.Add((Now + delayMillis, action));
            return true;
        }

        public static void MoveOn(long millis)
        {
            var end = Now + millis;
            while (queue.Count > 0 && queue.Min(q => q.At) <= end)
            {
                var next = queue.OrderBy(q => q.At).First();
                queue.Remove(next);
                Now = next.At;
                next.Run();
            }
            Now = end;
        }

        public static void Clear() => queue.Clear();
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        readonly string text;

        Toast(string text) => this.text = text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Phone.Shown.Add("toast: " + text);
    }
}

namespace Java.Lang
{
    public static class JavaSystem
    {
        // Records the code instead of ending the process, so that a test run goes on.
        public static void Exit(int status)
        {
            Phone.ExitCode = status;
            Phone.Shown.Add("exit " + status);
        }
    }
}
