/*
 * Displays a changelog page whose content is declared in its XAML markup.
 */
using SimpleCommutingCalculator.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SimpleCommutingCalculator
{
    /// <summary>
    /// A page that provides changelog.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangelogPage : ContentPage
    {
        public ChangelogPage()
        {
            // Builds the elements declared in the page's XAML, which the attribute above compiles
            // at build time.
            InitializeComponent();
        }
    }
}
