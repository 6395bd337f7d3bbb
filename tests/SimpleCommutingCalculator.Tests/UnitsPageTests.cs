/*
 * Checks that a region picked in Settings survives a restart, and that it then sets both the
 * currency format of the results and the picker's choice.
 */
using System.Globalization;
using Xamarin.Forms;
using Xunit;

namespace SimpleCommutingCalculator.Tests
{
    public class UnitsPageTests
    {
        [Fact]
        public void TheRegionPickedInSettingsIsKeptForTheNextStart()
        {
            using (var app = new AppDriver())
            {
                app.Menu("Settings");
                var picker = app.Find<Picker>("RegionPicker");
                Assert.Equal("English (United States)", picker.SelectedItem);
                picker.SelectedIndex = picker.Items.IndexOf("French (France)");

                app.Start();
                app.Calculate("40", "6", "1.80", "20");
                // The expected text is formatted with fr-FR rather than written out, so it matches
                // that culture's own separators.
                Assert.Equal("Monthly:  " + 86.4.ToString("C", new CultureInfo("fr-FR")), app.Results()[1]);
                app.Menu("Settings");
                Assert.Equal("French (France)", app.Find<Picker>("RegionPicker").SelectedItem);
            }
        }
    }
}
