/*
 * Starts the app on Android. OnCreate initialises Xamarin.Essentials and Xamarin.Forms with this
 * activity, then loads App with the path of calc.db in the local application data folder.
 */
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace SimpleCommutingCalculator.Droid
{
    [Activity(Label = "Simple Commute Cost Calculator", MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // The file name must stay 7 characters long: the .csv export drops the last 7
            // characters of this path to find the folder.
            string filePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "calc.db");
            // Loading comes last, after both Init calls have set up the platform for the app's
            // pages.
            LoadApplication(new App(filePath));
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Essentials must see the user's answer here, or its awaited permission requests never
            // complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
