/*
 * Root of the app: it shows MainPage inside a green navigation bar and keeps static values that
 * other pages can read. FilePath is the SQLite database path. It is set only by the constructor
 * that takes a path. OnStart reads it after construction, so the path must already be set by then.
 * On start, the Settings table is created if needed, and the "Culture" row fills Region and
 * AppCultureinfo. If that row is absent, both stay null.
 */
using Xamarin.Forms;

namespace SimpleCommutingCalculator
{
    public partial class App : Application
    {
        public static string FilePath;
        public static string Region;
        public static System.Globalization.CultureInfo AppCultureinfo;
        public App()
        {
            InitializeComponent();

            MainPage = new NavigationPage(new MainPage()) { BarBackgroundColor = Color.FromHex("#2e7d32"), BarTextColor = Color.White };

        }

        public App(string filePath)
        {
            InitializeComponent();

            MainPage = new NavigationPage(new MainPage()) { BarBackgroundColor = Color.FromHex("#2e7d32"), BarTextColor = Color.White };
            FilePath = filePath;
        }
        protected override void OnStart()
        {
            // Reads the region saved in Settings, so the costs keep its currency after a restart.
            using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(FilePath))
            {
                conn.CreateTable<Settings>();
                // Only the first row with Key "Culture" is used. Its Value must be a culture name
                // that CultureInfo accepts, or the constructor throws.
                var culture = conn.Table<Settings>().FirstOrDefault(x => x.Key == "Culture");
                if (culture != null)
                {
                    Region = culture.Value;
                    AppCultureinfo = new System.Globalization.CultureInfo(culture.Value);
                }
            }
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
