/*
 * Drives the app for the tests the way a user and a device would. Each driver gets its own data
 * folder and answers every alert from a queue. It restarts the app by resetting App's statics and
 * creating a new MainActivity. Lookups go through the NavigationPage's current page, so Find, Menu
 * and Calculate act on whatever page is on top. Tests run one at a time because
 * Application.Current, MessagingCenter, the permission answers and App's fields are process-wide.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using SimpleCommutingCalculator.Controls;
using SimpleCommutingCalculator.Droid;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimpleCommutingCalculator.Tests
{
    /// <summary>
    /// Starts the app as the launcher does, on a fresh data folder in en-US, and works its pages as
    /// a user would: it types, taps, picks, and reads and answers each alert.
    /// </summary>
    public sealed class AppDriver : IDisposable
    {
        public readonly List<string> Alerts = new List<string>();
        public readonly Queue<bool> Answers = new Queue<bool>();
        /// <summary>
        /// A new folder per driver, under the temp folder, so no test sees another's database or
        /// .csv.
        /// </summary>
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "commute-tests", Guid.NewGuid().ToString("N"));

        public AppDriver(PermissionStatus userAnswer = PermissionStatus.Granted)
        {
            SynchronizationContext.SetSynchronizationContext(null);
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            // On Linux, .NET takes LocalApplicationData from XDG_DATA_HOME, so MainActivity puts
            // calc.db inside DataFolder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            Directory.CreateDirectory(DataFolder);
            Permissions.UserAnswer = userAnswer;
            // Reset because the permission state is static and would otherwise carry the last
            // test's answer.
            Permissions.LastAnswer = PermissionStatus.Denied;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                Alerts.Add(alert.Title + ": " + alert.Message);
                // An empty queue answers yes, so tests enqueue only the answers that must be no.
                alert.SetResult(Answers.Count == 0 || Answers.Dequeue());
            });
            Start();
        }

        /// <summary>
        /// A new process: App's static fields back to null, a new MainActivity on the same folder.
        /// </summary>
        public void Start()
        {
            // Nulling the statics makes the next App start as in a new process, while DataFolder
            // and its database are kept.
            App.FilePath = null;
            App.Region = null;
            App.AppCultureinfo = null;
            new MainActivity().PerformCreate(null);
        }

        public Page Current => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        public T Find<T>(string name) where T : Element => Current.FindByName<T>(name);

        /// <summary>
        /// Single throws when no toolbar item, or more than one, has this text.
        /// </summary>
        public void Menu(string text)
        {
            ((IMenuItemController)Current.ToolbarItems.Single(item => item.Text == text)).Activate();
        }

        public void Calculate(string distance, string fuelConsumption, string fuelPrice, string days)
        {
            Find<Entry>("DistanceEntry").Text = distance;
            Find<Entry>("FuelConEntry").Text = fuelConsumption;
            Find<Entry>("FuelPriceEntry").Text = fuelPrice;
            Find<Entry>("WorkingDaysEntry").Text = days;
            ((IButtonController)Find<Button>("CalculateButton")).SendClicked();
        }

        public string[] Results()
        {
            return Descendants(Find<StackLayout>("CostsLayout")).OfType<Label>().Select(label => label.Text).ToArray();
        }

        /// <summary>
        /// The History rows as the platform makes them, from the ListView's own template.
        /// </summary>
        public List<View> HistoryRows()
        {
            var rows = ((ITemplatedItemsView<Cell>)Find<ListView>("HistoryListView")).TemplatedItems;
            return rows.Select(cell => ((ViewCell)cell).View).ToList();
        }

        public int SavedRows()
        {
            // A separate connection counts the rows written to the file at App.FilePath.
            using (var conn = new SQLiteConnection(App.FilePath))
            {
                return conn.ExecuteScalar<int>("SELECT COUNT(*) FROM Calculation");
            }
        }

        public static IEnumerable<Element> Descendants(Element element)
        {
            // Pre-order and lazy: each child comes before its own descendants, and the element
            // itself is not returned.
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// The page's banner: its AdControlView, rendered with an AdView that asked for an ad.
        /// </summary>
        public static void AssertBanner(Page page)
        {
            // Single fails the test if the page has no banner or more than one.
            var adControl = Descendants(page).OfType<AdControlView>().Single();
            var adView = ((SimpleCommutingCalculator.Droid.Helpers.AdViewRenderer)Xamarin.Forms.Platform.Android.Platform.GetRenderer(adControl)).Control;
            Assert.Equal("ca-app-pub-XXXXXXXXXXXXXXXX/NNNNNNNNNN", adView.AdUnitId);
            Assert.Same(Android.Gms.Ads.AdSize.Banner, adView.AdSize);
            // Non-null only once the renderer has called LoadAd.
            Assert.NotNull(adView.Request);
        }

        public void Dispose()
        {
            // Without this, the handler could keep recording and answering alerts raised by the
            // next test's app.
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            Directory.Delete(DataFolder, true);
        }
    }
}
