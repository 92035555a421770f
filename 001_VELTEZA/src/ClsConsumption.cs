/*
 * A plain data record for one meter reading and its consumption, with every field kept as text.
 */
using Newtonsoft.Json;
using SQLite;

namespace VELTEZA
{
    public class ClsConsumption
    {
        public string ReadingDate { get; set; }
        public string Reading { get; set; }
        public string Meter { get; set; }
        public string Consumption { get; set; }
        public string Unit { get; set; }
        public string MDI { get; set; }
    }
}
