// Stand-in for the Android device's start of the app: it gives the app its data folder, creates
// the launcher activity, runs its OnCreate as Android would, and prints the title of the page shown.
using System;
using System.IO;
using SimpleCommutingCalculator.Droid;
using Xamarin.Forms;

Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
new MainActivity().PerformCreate(null);
Console.WriteLine(((NavigationPage)Application.Current.MainPage).CurrentPage.Title);
