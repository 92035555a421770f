/*
 * One consumption reading for a meter, kept as strings; the Daily and Monthly flags decide which
 * field list rows display.
 */
namespace VELTEZA
{
    public class ClsSmartMeterConsumption
    {
        public string MeterNumber { get; set; }
        public string Consumption { get; set; }
        public string Time { get; set; }
        public string Date { get; set; }
        public bool Daily { get; set; }
        public bool Monthly { get; set; }
    }
}
