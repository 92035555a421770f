/*
 * Carries a customer's mobile number, email address and first, middle and last names as plain
 * strings.
 */
using Splat;

namespace VELTEZA
{
    public class ClsCustomerDetail
    {
        public string MobileNo { get; set; }
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }        
    }
}
