// Stand-in for Google Play Services Ads (AdMob), an ad service that is not rebuilt: the banner
// view keeps its size, unit id and the request that it was given; it sends nothing and shows no ad.
using Android.Content;

namespace Android.Gms.Ads
{
    public sealed class AdSize
    {
        public static readonly AdSize Banner = new AdSize();

        AdSize()
        {
        }
    }

    public sealed class AdRequest
    {
        AdRequest()
        {
        }

        public sealed class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdView : Android.Views.View
    {
        public AdView(Context context) : base(context)
        {
        }

        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }

        /// <summary>
        /// The last request that LoadAd was given; null until the banner asks for an ad.
        /// </summary>
        public AdRequest Request { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Request = request;
        }
    }
}
