namespace VELTEZA
{
    /// <summary>
    /// Yes or No choice on whether an image is uploaded.
    /// </summary>
    public enum UploadImageDecision
    {    
        Yes,
        No
    }
    public enum ServiceCAll
    {
        Yes,
        NO
    }
    /// <summary>
    /// Page identity; None when no page applies.
    /// </summary>
    public enum PageEnum
    {
        Notification,
        None
    }
}
