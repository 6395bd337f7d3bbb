/*
 * Lets the user choose a regional culture from a picker and keeps that choice in the SQLite
 * Settings table under the key "Culture". The constructor saves the device culture when App.Region
 * is null, fills the picker with specific cultures sorted by display name, and preselects one.
 * Changing the selection maps the chosen display name back to a culture, sets App.Region and
 * App.AppCultureinfo, and rewrites the stored row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SimpleCommutingCalculator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnitsPage : ContentPage
    {
        public UnitsPage()
        {
            InitializeComponent();

            using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.FilePath))
            {
                conn.CreateTable<Settings>();
                // The device culture is saved only when App.Region is null, so an existing stored
                // choice is left alone.
                if (App.Region == null)
                {
                    conn.InsertOrReplace(new Settings("Culture", CultureInfo.CurrentCulture.Name));
                    App.AppCultureinfo = CultureInfo.CurrentCulture;
                }
            }

            // Picker item positions match this sorted list, which is why the loop below can use i
            // directly as SelectedIndex.
            var cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures).OrderBy(x => x.DisplayName).ToList();
            foreach (CultureInfo culture in cultures)
            {
                RegionPicker.Items.Add(culture.DisplayName);
            }

            // The saved App.Region is preferred, then the device culture; if neither matches,
            // nothing is preselected.
            for (int i = 0; i < cultures.Count; i++)
            {
                if (App.Region != null && App.Region == cultures[i].Name)
                {
                    RegionPicker.SelectedIndex = i;
                    break;
                }
                else if (App.Region == null && CultureInfo.CurrentCulture.Name == cultures[i].Name)
                {
                    RegionPicker.SelectedIndex = i;
                    break;
                }
            }
        }

        private void RegionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list is rebuilt with the same ordering so its display names line up with the
            // picker's items.
            List<CultureInfo> cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures).OrderBy(x => x.DisplayName).ToList();
            string region = "";
            for (int i = 0; i < cultures.Count; i++)
            {
                // Cultures are matched by display name, and the first match wins; with no match,
                // App.Region and App.AppCultureinfo keep their previous values.
                if ((string)RegionPicker.SelectedItem == cultures[i].DisplayName)
                {
                    region = cultures[i].Name;
                    App.Region = region;
                    App.AppCultureinfo = cultures[i];
                    break;
                }
            }
            using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.FilePath))
            {
                conn.CreateTable<Settings>();
                // Updates the "Culture" row that the constructor stores before the first selection.
                conn.Update(new Settings() { Key = "Culture", Value = region });
            }
        }
    }
}
