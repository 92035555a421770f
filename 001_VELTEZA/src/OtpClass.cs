/*
 * Internal pair of strings, mobileno and imei, visible only inside this assembly.
 */
namespace VELTEZA
{
    class OtpClass
    {
        public string mobileno { get; set; }
        public string imei { get; set; }
    }
}
