/*
 * Checks the History page through AppDriver. It covers rows built from saved calculations,
 * deleting a row and clearing after a yes/no alert. It also covers exporting to .csv, including
 * the two cases where no file is written.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace SimpleCommutingCalculator.Tests
{
    public class HistoryPageTests
    {
        static string[] Texts(View row)
        {
            return AppDriver.Descendants(row).OfType<Label>().Select(label => label.Text).ToArray();
        }

        [Fact]
        public void HistoryListsEverySavedCalculation()
        {
            using (var app = new AppDriver())
            {
                app.Calculate("40", "6", "1.80", "20");
                app.Calculate("10", "5", "2", "10");
                app.Menu("History");

                var rows = app.HistoryRows();
                Assert.Equal(2, rows.Count);
                // Skip(1) leaves the row's first label unchecked. For 40, 6, 1.80 and 20: 40×20 =
                // 800 km, 800×6/100 = 48 L, and 48×1.80 = $86.40 a month; each is twelve times
                // that for the year.
                Assert.Contains(rows, row => Texts(row).Skip(1).SequenceEqual(new[] { "Distance: 40km", "Fuel: 6L", "Fuel price: 1.8", "Days: 20", "Monthly: $86.40", "Km: 800", "Fuel: 48L", "Yearly: $1,036.80", "Km: 9600", "Fuel: 576L" }));
                // 10×10 = 100 km, 100×5/100 = 5 L, and 5×2 = $10.00.
                Assert.Contains(rows, row => Texts(row).Contains("Monthly: $10.00"));
            }
        }

        [Fact]
        public void DeleteRemovesTheRowFromTheListAndTheDatabase()
        {
            using (var app = new AppDriver())
            {
                app.Calculate("40", "6", "1.80", "20");
                // Keeps the two saves more than a second apart, so which row is newest, and listed
                // first, does not depend on timing.
                Thread.Sleep(1100);
                app.Calculate("10", "5", "2", "10");
                app.Menu("History");

                var newest = app.HistoryRows()[0];
                ((IButtonController)AppDriver.Descendants(newest).OfType<ImageButton>().Single()).SendClicked();

                // The list shows the newest first, so deleting row 0 leaves the 40 km calculation.
                Assert.Equal("Distance: 40km", Texts(app.HistoryRows().Single())[1]);
                Assert.Equal(1, app.SavedRows());
            }
        }

        [Fact]
        public void ClearEmptiesTheHistoryOnlyWhenTheUserSaysYes()
        {
            using (var app = new AppDriver())
            {
                app.Calculate("40", "6", "1.80", "20");
                app.Menu("History");

                // Only the first Clear alert is answered no; the second finds the queue empty and
                // gets yes.
                app.Answers.Enqueue(false);
                app.Menu("Clear");
                Assert.Single(app.HistoryRows());

                app.Menu("Clear");
                Assert.Empty(app.HistoryRows());
                Assert.Equal(0, app.SavedRows());
                Assert.All(app.Alerts, alert => Assert.Equal("Clear: Would you like to clear the history?", alert));
            }
        }

        [Fact]
        public void ExportWritesTheHistoryToACsvBesideTheDatabase()
        {
            using (var app = new AppDriver())
            {
                app.Calculate("40", "6", "1.80", "20");
                app.Menu("History");
                app.Menu("Export .csv");

                var alert = Assert.Single(app.Alerts);
                // The alert ends with the file's full path, which starts with DataFolder.
                var csv = alert.Substring(alert.IndexOf(app.DataFolder));
                Assert.StartsWith("Success: History exported succesfully. The location is: ", alert);
                // The file sits directly in DataFolder, beside calc.db.
                Assert.Equal(app.DataFolder, Path.GetDirectoryName(csv));
                var lines = File.ReadAllLines(csv);
                Assert.Equal("Date,Daily distance,Fuel consumption,Fuel price,Working days,Monthly cost,Monthly km,Monthly fuel,Yearly cost,Yearly km,Yearly fuel", lines[0]);
                // There is one data row, and every value is quoted; the first column, Date, is not
                // checked.
                Assert.EndsWith("\",\"40\",\"6\",\"1.8\",\"20\",\"$86.40\",\"800\",\"48\",\"$1,036.80\",\"9600\",\"576\"", lines.Single(line => line != lines[0]));
            }
        }

        [Theory]
        [InlineData(PermissionStatus.Granted, "Error: The history is empty!")]
        [InlineData(PermissionStatus.Denied, "Alert: Permission denied! Go to the Settings!")]
        public void ExportWritesNoFileWithNoRowsOrNoPermission(PermissionStatus userAnswer, string expected)
        {
            using (var app = new AppDriver(userAnswer))
            {
                // Only the Denied case saves a row, so its alert cannot be the empty-history one.
                if (userAnswer == PermissionStatus.Denied)
                {
                    app.Calculate("40", "6", "1.80", "20");
                }
                app.Menu("History");
                // Drops alerts raised before the export, such as the start's permission alert when
                // the user denied access.
                app.Alerts.Clear();
                app.Menu("Export .csv");

                Assert.Equal(new[] { expected }, app.Alerts);
                Assert.Empty(Directory.GetFiles(app.DataFolder, "*.csv"));
            }
        }
    }
}
