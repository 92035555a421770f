namespace VELTEZA
{
    /// <summary>
    /// One payment of a CA: date, amount (Betzg), mode (Moptxt, e.g. "Net Banking", "Cheque") and
    /// the bill type it paid.
    /// </summary>
    public class ClsPayment
    {
        public string CAnumber { get; set; }
        public string Budat { get; set; }
        public string Betzg { get; set; }
        public string Moptxt { get; set; }
        public string BillType { get; set; }
    }
}
