/*
 * Plain holder pairing Canumber with BPDetails and ContractNumber, all strings.
 */
namespace VELTEZA
{
    public class CANumberWiseDetails
    {
        public string Canumber { get; set; }
        public string BPDetails { get; set; }
        public string ContractNumber { get; set; }
    }
}
