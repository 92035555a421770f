/*
 * Describes one chart bar, with its value, color and legend text.
 */
using System;

namespace VELTEZA
{
    public class ClsBarChartModel
    {
        public float Value { get; set; }
        public string GetValueOfFloat
        {
            get
            {
                // Keeps the legend's first two colon-separated parts; a legend with no colon
                // throws.
                return (Legend.Split(':')[0] + ":" + Legend.Split(':')[1]).Trim();
            }
        }
        public string Color { get; set; }
        public string Legend { get; set; }
    }
}
