/*
 * Code-behind for a page of privacy links, whose tap handlers open fixed external policy pages
 * through Xamarin.Essentials Browser.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace SimpleCommutingCalculator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PrivacyPolicyPage : ContentPage
	{
		public PrivacyPolicyPage ()
		{
			// Builds the controls declared in the page's XAML, so it must run before any of them
			// are used.
			InitializeComponent ();
		}

		//Link to Google Play Services Privacy Policy
		public async void Handle_Tapped1(object sender, EventArgs e)
		{
            // Awaiting keeps the UI thread free while the browser opens.
            await Browser.OpenAsync(new Uri("https://policies.google.com/privacy?hl=en-US"));
		}

		//Link to AdMob Privacy Policy
		public async void Handle_Tapped2(object sender, EventArgs e)
		{
                await Browser.OpenAsync(new Uri("https://support.google.com/admob/answer/6128543?hl=en"));
		}

	}
}
