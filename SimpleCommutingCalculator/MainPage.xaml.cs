/*
 * The app's main screen for working out commuting fuel costs. When it is built, it asks for
 * storage-write permission and only alerts if that is refused. The button handlers open the other
 * pages. The calculate handler checks and parses four entries, then works out monthly and yearly
 * cost, distance and fuel. It shows the results as labels in a reused StackLayout and saves them
 * as a Calculation row in the SQLite file at App.FilePath.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using SimpleCommutingCalculator.Controls;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SimpleCommutingCalculator
{
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Holds the result labels. One instance lives as long as the page, so each calculation
        /// clears and refills it rather than building a new container.
        /// </summary>
        private readonly StackLayout layout = new StackLayout();

        public MainPage()
        {
            InitializeComponent();

            // PermissionInit is async void, so the constructor returns before the permission
            // prompt finishes, and nothing waits for its result.
            PermissionInit();
        }

        private async void PermissionInit()
        {
            // Uses the generic helper at the end of the class, which prompts only when the current
            // status is not already Granted.
            var status = await this.CheckAndRequestPermissionAsync(new Permissions.StorageWrite());

            if (status != PermissionStatus.Granted)
            {
                // A refusal only shows an alert: the page stays usable, and no later code checks
                // the status again.
                await DisplayAlert("Alert", "Permission denied! Go to the Settings!", "Ok");
            }
        }

        private void AboutButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new AboutPage());
        }

        private void ChangelogButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ChangelogPage());
        }

        private void UnitsButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new UnitsPage());
        }

        private void HistoryButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new HistoryPage());
        }

        private void PrivacyPolicyButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new PrivacyPolicyPage());
        }

        private void CalculateButton_Clicked(object sender, EventArgs e)
        {
            // All four entries must hold non-whitespace text. Otherwise the else branch alerts,
            // and nothing is cleared, computed or saved.
            if (!string.IsNullOrWhiteSpace(DistanceEntry.Text) &&
                !string.IsNullOrWhiteSpace(FuelConEntry.Text) &&
                !string.IsNullOrWhiteSpace(FuelPriceEntry.Text) &&
                !string.IsNullOrWhiteSpace(WorkingDaysEntry.Text))
            {
                // Clearing here means earlier results vanish once the input passes the blank
                // check, even if parsing below then fails.
                layout.Children.Clear();

                var units = new UnitsPage();
                // double.TryParse uses the current culture, so the decimal separator typed must
                // match the device locale; text that is not a number gets an alert, and nothing is
                // shown or saved.
                if (!double.TryParse(DistanceEntry.Text, out var distance) ||
                    !double.TryParse(FuelConEntry.Text, out var fuelCon) ||
                    !double.TryParse(FuelPriceEntry.Text, out var fuelPrice) ||
                    !double.TryParse(WorkingDaysEntry.Text, out var days))
                {
                    DisplayAlert("Alert", "Some parameter are not numbers!", "Ok");
                    return;
                }

                // Distance is per day and fuel consumption is per 100 units of distance. For
                // example, 20, 7, 1.5 and 20 days give a daily cost of 20/100*7*1.5 = 2.1, so 42
                // monthly, distance 400 and fuel 28. The yearly labels multiply these by 12,
                // giving 504, 4800 and 336.
                var monthlyCosts = days * ((distance / 100) * fuelCon * fuelPrice);
                var monthlyDistance = distance * days;
                var monthlyFuel = ((distance * days) / 100) * fuelCon;

                var costsMessage = new Label
                {
                    Text = "Your costs will be about:",
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 23
                };

                // Currency text uses App.AppCultureinfo, while the km and L figures use default
                // double formatting with no rounding.
                var calcStatsHeaderMonthV = new Label
                {
                    Text = $"Monthly:  {monthlyCosts.ToString("C", App.AppCultureinfo)}",
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 25
                };

                var calcStatsHeaderMonthKm = new Label
                {
                    Text = $"Distance: {monthlyDistance}km",
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 20,
                };

                var calcStatsHeaderMonthL = new Label
                {
                    Text = $"Fuel: {monthlyFuel}L",
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 20
                };

                var calcStatsHeaderYearV = new Label
                {
                    Text = $"Yearly:  {(monthlyCosts * 12).ToString("C", App.AppCultureinfo)}",
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 25
                };

                var calcStatsHeaderYearKm = new Label
                {
                    Text = $"Distance: {(monthlyDistance * 12)}km",
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 20
                };

                var calcStatsHeaderYearL = new Label
                {
                    Text = $"Fuel: {(monthlyFuel * 12)}L",
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 20
                };

                layout.Children.Add(costsMessage);
                layout.Children.Add(calcStatsHeaderMonthV);
                layout.Children.Add(calcStatsHeaderMonthKm);
                layout.Children.Add(calcStatsHeaderMonthL);
                layout.Children.Add(calcStatsHeaderYearV);
                layout.Children.Add(calcStatsHeaderYearKm);
                layout.Children.Add(calcStatsHeaderYearL);

                // Attaches the refilled container to the CostsLayout area named in the page's
                // XAML.
                CostsLayout.Children.Add(layout);

                

                // Costs are saved as currency-formatted strings, while distances and fuel stay
                // numeric. Date is the current time as text in the current culture.
                var calculation = new Calculation {
                    Date = DateTime.Now.ToString(),
                    DailyDistance = distance,
                    FuelConsumption = fuelCon,
                    FuelPrice = fuelPrice,
                    WorkingDays = days,
                    MonthlyCost = monthlyCosts.ToString("C", App.AppCultureinfo),
                    MonthlyKm = monthlyDistance,
                    MonthlyFuel = monthlyFuel,
                    YearlyCost = (monthlyCosts * 12).ToString("C", App.AppCultureinfo),
                    YearlyKm = monthlyDistance * 12,
                    YearlyFuel = monthlyFuel * 12
                };

                // Opens a new connection to the database file for each calculation; the using
                // block disposes it after the row is written.
                using (SQLiteConnection conn = new SQLiteConnection(App.FilePath))
                {
                    // sqlite-net's CreateTable creates the table when it is missing, so the first
                    // save works on a new database, and existing rows are kept.
                    conn.CreateTable<Calculation>();

                    conn.Insert(calculation);
                }
            }
            else
            {
                DisplayAlert("Alert", "Some parameter are missing!", "Ok");
            }
        }

        /// <summary>
        /// Checks the status first and requests only when it is not Granted, then returns the last
        /// status obtained. Works for any Essentials permission type.
        /// </summary>
        public async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission) where T : Permissions.BasePermission
        {
            var status = await permission.CheckStatusAsync();
            if (status != PermissionStatus.Granted)
            {
                status = await permission.RequestAsync();
            }
            return status;
        }
    }
}
