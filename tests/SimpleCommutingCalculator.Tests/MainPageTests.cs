/*
 * Checks the main page's calculation and its menu of information pages. It covers results and
 * saved rows, input checks, each page's banner, and the links on the Privacy Policy page.
 */
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace SimpleCommutingCalculator.Tests
{
    public class MainPageTests
    {
        [Fact]
        public void CalculateShowsTheLatestCostsAndSavesEachCalculation()
        {
            using (var app = new AppDriver())
            {
                app.Calculate("10", "5", "2", "10");
                app.Calculate("40", "6", "1.80", "20");

                // Only the latest calculation is shown; the label text has two spaces after
                // Monthly and Yearly.
                Assert.Equal(new[] { "Your costs will be about:", "Monthly:  $86.40", "Distance: 800km", "Fuel: 48L", "Yearly:  $1,036.80", "Distance: 9600km", "Fuel: 576L" }, app.Results());
                Assert.Equal(2, app.SavedRows());
            }
        }

        [Fact]
        public void CalculateWithAFieldMissingOrNotANumberSaysSoAndSavesNothing()
        {
            using (var app = new AppDriver())
            {
                app.Calculate("40", "6", "1.80", "20");
                // A blank field counts as missing and "1.8x" as not a number; neither is saved.
                app.Calculate("40", "6", " ", "20");
                app.Calculate("40", "6", "1.8x", "20");

                Assert.Equal(new[] { "Alert: Some parameter are missing!", "Alert: Some parameter are not numbers!" }, app.Alerts);
                // Only the first, valid calculation reached the database.
                Assert.Equal(1, app.SavedRows());
            }
        }

        [Theory]
        [InlineData("About")]
        [InlineData("Changelog")]
        [InlineData("Privacy Policy")]
        public void MenuOpensEachInformationPageWithItsBanner(string title)
        {
            using (var app = new AppDriver())
            {
                app.Menu(title);

                Assert.Equal(title, app.Current.Title);
                AppDriver.AssertBanner(app.Current);
            }
        }

        [Fact]
        public void PrivacyPolicyLinksOpenTheirPolicies()
        {
            using (var app = new AppDriver())
            {
                app.Menu("Privacy Policy");
                var links = AppDriver.Descendants(app.Current).OfType<Label>().Where(label => label.FormattedText != null).ToList();

                Assert.Equal(new[] { "Google Play Services", "AdMob" }, links.Select(link => link.FormattedText.Spans.Single().Text));
                // Links are tapped in order, and each tap's address is read back from
                // Browser.LastOpened.
                Assert.Equal(new[] { "https://policies.google.com/privacy?hl=en-US", "https://support.google.com/admob/answer/6128543?hl=en" }, links.Select(link => Tap(link)));
            }
        }

        static string Tap(Label link)
        {
            // Each link is a label with one span that holds one tap recognizer.
            var tap = (TapGestureRecognizer)link.FormattedText.Spans.Single().GestureRecognizers.Single();
            tap.SendTapped(link);
            return Browser.LastOpened.ToString();
        }
    }
}
