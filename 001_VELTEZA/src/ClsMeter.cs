/*
 * Flat meter record: every member is a string auto-property with no logic, so any value, including
 * null or empty, is stored without checks and validation falls to callers.
 */
namespace VELTEZA
{
    public class ClsMeter
    {
        public string CAnumber { get; set; }
        public string Matnr { get; set; }
        public string Geraet { get; set; }
        public string Sparte { get; set; }
        public string Bauform { get; set; }
        public string Bautxt { get; set; }
        public string IntUi { get; set; }
        public string ExtUi { get; set; }
        public string Uitext { get; set; }
        public string GridId { get; set; }
        public string GridLevel { get; set; }
        public string IAccount { get; set; }
        public string IContract { get; set; }
        public string IPartner { get; set; }
    }
}
