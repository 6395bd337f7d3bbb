/*
 * Shows the commute calculations stored in the SQLite database at App.FilePath, newest first, and
 * lets the user delete one entry, clear them all or export them to a CSV file. Each handler opens
 * its own short-lived connection, changes the data, then calls RefreshListView to reload the list
 * from the database. Clearing drops the Calculation table, so every read first calls CreateTable
 * to recreate it. Export first gets storage write permission through
 * CheckAndRequestPermissionAsync.
 */
using SQLite;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SimpleCommutingCalculator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryPage : ContentPage
    {
		public HistoryPage()
        {
			InitializeComponent();
		}		

		protected override void OnAppearing()
        {
			base.OnAppearing();
			RefreshListView();			
		}		

		private async void ClearButton_Clicked(object sender, EventArgs e)
        {
			// A null ItemsSource makes the comparison false, so it is treated like an empty
			// history.
			if (HistoryListView.ItemsSource?.Cast<object>().Any() == true)
            {
				bool answer = await DisplayAlert("Clear", "Would you like to clear the history?", "Yes", "No");
				if (answer)
                {
					using (SQLiteConnection conn = new SQLiteConnection(App.FilePath))
					{
						conn.DropTable<Calculation>();
					}
					RefreshListView();
				}
			}
			else
            {
				await DisplayAlert("Error", "The history is empty!", "Ok");
			}			
		}		

		private void RefreshListView()
        {
			using (SQLiteConnection conn = new SQLiteConnection(App.FilePath))
			{
				// Needed because clearing drops the table; without it the query would run against
				// a missing table.
				conn.CreateTable<Calculation>();
				var history = conn.Query<Calculation>("SELECT * FROM Calculation ORDER BY rowid DESC");
				HistoryListView.ItemsSource = history;				
			}
		}		

		private void DeleteButton_Clicked(object sender, EventArgs e)
        {
			// Rows are found by the text of the first label in the tapped row's grid, so every
			// entry sharing that Date text is deleted together.
			var date = (((sender as ImageButton).Parent as Grid).Children[0] as Label).Text;

			using (SQLiteConnection conn = new SQLiteConnection(App.FilePath))
            {				
				conn.Execute("DELETE FROM Calculation WHERE Date = ?", date);				
			}
			RefreshListView();
		}
		

		
		private async void ExportCsvButton_Clicked(object sender, EventArgs e)
        {
			var status = await this.CheckAndRequestPermissionAsync(new Permissions.StorageWrite());
			if (status != PermissionStatus.Granted)
			{
				await DisplayAlert("Alert", "Permission denied! Go to the Settings!", "Ok");
				return;
			}

			// Date parts are not zero-padded and seconds are skipped, so uniqueness rests on the
			// minute plus the millisecond.
			string myFileName = "CommuteCosts" + DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + "-" + DateTime.Now.Hour + "-" + DateTime.Now.Minute + "-" + DateTime.Now.Millisecond + ".csv";


			string folderPath = App.FilePath;
			// Removes the last seven characters of the database path to get the folder that
			// receives the CSV.
			folderPath = folderPath.Substring(0, folderPath.Length - 7);
			string csvPath = System.IO.Path.Combine(folderPath, myFileName);


			using (SQLiteConnection conn = new SQLiteConnection(App.FilePath))
			{
				conn.CreateTable<Calculation>();
				var history = conn.Query<Calculation>("SELECT * FROM Calculation ORDER BY rowid DESC");


				if (history.Count >= 1)
				{
					using (var write = new System.IO.StreamWriter(csvPath))
					{
						write.WriteLine("Date,Daily distance,Fuel consumption,Fuel price,Working days,Monthly cost,Monthly km,Monthly fuel,Yearly cost,Yearly km,Yearly fuel");
						foreach (var hist in history)
						{
							// Every field is wrapped in double quotes, so commas inside values
							// stay in one column.
							var line = string.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\",\"{7}\",\"{8}\",\"{9}\",\"{10}\"", hist.Date, hist.DailyDistance, hist.FuelConsumption, hist.FuelPrice, hist.WorkingDays, hist.MonthlyCost, hist.MonthlyKm, hist.MonthlyFuel, hist.YearlyCost, hist.YearlyKm, hist.YearlyFuel);
							write.WriteLine(line);
						}
						await DisplayAlert("Success", "History exported succesfully. The location is: " + csvPath, "Ok");
					}
				}
				else
				{
					await DisplayAlert("Error", "The history is empty!", "Ok");
				}
			}	
		}

		
		public async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission) where T : Xamarin.Essentials.Permissions.BasePermission
		{
			var status = await permission.CheckStatusAsync();
			// A request is made only when the current status is not granted; otherwise the checked
			// status is returned unchanged.
			if (status != PermissionStatus.Granted)
			{
				status = await permission.RequestAsync();
			}

			return status;
		}
	}
}
