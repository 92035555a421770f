/*
 * Three plain string property bags for complaint lookup data; the property names Head and Qmart
 * recur across them.
 */
namespace VELTEZA
{
    public class ClsComplaintTypeHead
    {

        public string Head { get; set; }
        public string Description { get; set; }
    }


    public class ClsComplaintType
    {

        public string PHead { get; set; }
        public string Head { get; set; }
        public string Qmart { get; set; }
        public string Qmartx { get; set; }
    }


    public class ClsComplSubType
    {

        public string Qmart { get; set; }
        public string Priok { get; set; }
        public string Priokx { get; set; }
    }

   
}
