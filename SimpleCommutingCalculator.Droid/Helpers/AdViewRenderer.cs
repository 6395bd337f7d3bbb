/*
 * Shows the shared ad control on Android as a Google Mobile Ads banner. When the element is first
 * attached, the renderer builds one banner view, sizes it to wrap its content, starts an ad
 * request and installs it as the native control.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using SimpleCommutingCalculator.Droid.Helpers;
using Android.Content;

[assembly: ExportRenderer(typeof(SimpleCommutingCalculator.Controls.AdControlView), typeof(AdViewRenderer))]
namespace SimpleCommutingCalculator.Droid.Helpers
{
    public class AdViewRenderer : ViewRenderer<Controls.AdControlView, Android.Gms.Ads.AdView>
    {
        Android.Gms.Ads.AdView adView;
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/NNNNNNNNNN"; // replace with your ad unit ID from AdMob.
        Android.Gms.Ads.AdSize adSize = Android.Gms.Ads.AdSize.Banner;

        public AdViewRenderer(Context context) : base(context)
        {
        }

        Android.Gms.Ads.AdView CreateAdView()
        {
            // Returning the cached view keeps repeated calls from creating a second banner or
            // sending another ad request.
            if (this.adView != null)
            {
                return this.adView;
            }
            this.adView = new Android.Gms.Ads.AdView(Android.App.Application.Context);
            this.adView.AdSize = adSize;
            this.adView.AdUnitId = adUnitId;
            var layoutParams = new Android.Widget.LinearLayout.LayoutParams(
            Android.Widget.LinearLayout.LayoutParams.WrapContent, Android.Widget.LinearLayout.LayoutParams.WrapContent);
            this.adView.LayoutParameters = layoutParams;
            this.adView.LoadAd(new Android.Gms.Ads.AdRequest.Builder().Build());
            return adView;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Controls.AdControlView> e)
        {
            base.OnElementChanged(e);

            // Control stays null only until SetNativeControl runs, so later element changes keep
            // the existing banner.
            if (Control == null)
            {
                // The return value is ignored because the method also stores the view in the
                // adView field that the next line reads.
                CreateAdView();
                this.SetNativeControl(adView);
            }
        }
    }
}
