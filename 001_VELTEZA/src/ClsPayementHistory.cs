/*
 * Plain record of one payment, in which every field, the dates and the amount included, is kept as
 * text.
 */
namespace VELTEZA
{
    public class ClsPayementHistory
    {
        public string Date { get; set; }
        public string Amount { get; set; }
        public string BillType { get; set; }
        public string ModeOfPayment { get; set; }
        public string PaymentDate { get; set; }
    }
}
