/*
 * Plain data holders: one account number (CANumber) with its list of meters, each meter carrying a
 * number, a name and a status as strings.
 */
using System.Collections.Generic;

namespace VELTEZA
{
    public class ClsSmartMeter
    {
        public string CANumber { get; set; }
        public List<SMeterDetails> MeterDetails { get; set; }
    }

    public class SMeterDetails
    {
        public string SMNumber { get; set; }
        public string SMname { get; set; }
        public string Status { get; set; }
    }
}
