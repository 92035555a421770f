/*
 * Plain holder for five string properties, each an auto-property with no checks, so null and empty
 * values pass through unchanged.
 */
namespace VELTEZA
{
    public class CADetails
    {
        public string CANumber
        {
            set;
            get;
        }

        public string Name
        {
            set;
            get;
        }

        public string Address
        {
            set;
            get;
        }

        public string Mobile
        {
            set;
            get;
        }

        public string OutageInfo
        {
            set;
            get;
        }
    }
}
