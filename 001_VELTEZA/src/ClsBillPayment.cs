/*
 * Plain data holder for an account number, a name and outage info.
 */
namespace VELTEZA
{
    public class ClsBillPayment
    {
        public  string CANumber { get; set; }
        public string Name { get; set; }
        public string OutageInfo { get; set; }
    }
}
