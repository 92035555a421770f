/*
 * A plain data holder of six settable string properties with no logic; nothing here reads or
 * checks them.
 */
using Xamarin.Forms;

namespace VELTEZA
{
    public class ClsBannner
    {
        public string Mandt { get; set; }
        public string ZId { get; set; }
        public string ZIdname { get; set; }
        public string ImageName { get; set; }
        public string ImageUrl { get; set; }
        public string ImageClickUrl { get; set; }
    }
}
