/*
 * A Xamarin.Forms view with no members beyond a parameterless constructor.
 */
using Xamarin.Forms;

namespace SimpleCommutingCalculator.Controls
{
    public class AdControlView : View
    {
        public AdControlView() : base()
        {

        }
    }
}
