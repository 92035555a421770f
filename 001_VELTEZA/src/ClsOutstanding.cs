namespace VELTEZA
{
    /// <summary>
    /// Outstanding bill of one CA as the server sent it; DueDate is M/d/yyyy.
    /// </summary>
    public class ClsOutstanding
    {
        public string CAnumber { get; set; }
        public string BillMonth { get; set; }
        public string PaybleAmount { get; set; }
        public string DueDate { get; set; }
        public string PreviousAmount { get; set; }
        public string EmailID { get; set; }
    }
}
