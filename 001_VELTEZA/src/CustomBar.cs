/*
 * A data-only view holding a name-to-float map and a list of bar-chart models.
 */
using System.Collections.Generic;
using Xamarin.Forms;
namespace VELTEZA
{
    public class CustomBar : View
    {
        public Dictionary<string, float> _val { get; set; }
        public List<ClsBarChartModel> _BarValue { get; set; }

    }
}
