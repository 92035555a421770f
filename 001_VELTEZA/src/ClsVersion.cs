/*
 * Holds a version number, OS type, update flag and message, all as plain strings.
 */
namespace VELTEZA
{
    public class ClsVersion
    {
        public string VersionNo { get; set; }
        public string OsType { get; set; }
        public string FlagUpdate { get; set; }
        public string Message { get; set; }
    }
}
