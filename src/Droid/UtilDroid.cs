/*
 * Registered IUtil implementation of press-back-twice-to-exit: the first press shows a toast and
 * arms a flag, and a second press within two seconds exits the process.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using EcoLimite.Classes;
using Java.Lang;
using Xamarin.Forms;

[assembly: Dependency(typeof(EcoLimite.Droid.UtilDroid))]
namespace EcoLimite.Droid
{
    public class UtilDroid : IUtil
    {
        bool doubleBackToExitPressedOnce = false;

        public void OnBackButtonPressed()
        {
            var context = Android.App.Application.Context;

            if (doubleBackToExitPressedOnce)
            {
                JavaSystem.Exit(0);
            }
            else
            {
                this.doubleBackToExitPressedOnce = true;
                Toast.MakeText(context, "Pressione mais uma vez para fechar o aplicativo", ToastLength.Short).Show();

                // The Handler posts to the current thread's looper and disarms the flag after 2000
                // ms, so a later press starts over.
                new Handler().PostDelayed(() => doubleBackToExitPressedOnce = false, 2000);
            }
        }
    }
}
