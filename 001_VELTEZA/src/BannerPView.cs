/*
 * Holds a banner's image source, click value and source type as strings.
 */
namespace VELTEZA
{
    public class BannerPView
    {
        public string ImageSource { get; set; }
        public string ImageClick { get; set; }
        
        public string SourceType { get; set; }
    }
}
