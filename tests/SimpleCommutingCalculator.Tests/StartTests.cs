/*
 * Checks what the user sees at start: the main page with its banner and no alert, or one
 * permission alert when storage access is denied.
 */
using Xamarin.Essentials;
using Xunit;

namespace SimpleCommutingCalculator.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMainPageWithItsBanner()
        {
            using (var app = new AppDriver())
            {
                Assert.Equal("Simple Commute Cost Calculator", app.Current.Title);
                AppDriver.AssertBanner(app.Current);
                Assert.Empty(app.Alerts);
            }
        }

        [Fact]
        public void StartWithTheStoragePermissionDeniedSaysSo()
        {
            using (var app = new AppDriver(PermissionStatus.Denied))
            {
                Assert.Equal(new[] { "Alert: Permission denied! Go to the Settings!" }, app.Alerts);
            }
        }
    }
}
