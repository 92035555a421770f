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
        None,
        Alert,
        Blank
    }
    public enum Environments
    {
        Production,
        Development
    }
    /// <summary>
    /// Where the app is: closed, in the background, or in front of the user.
    /// </summary>
    public enum AppState
    {
        Close,
        Background,
        Foreground
    }
    public enum DeviceOrientations
    {
        Portrait,
        Landscape
    }
    /// <summary>
    /// The star rating of the feedback page, one value per star.
    /// </summary>
    public enum FeedbacResponse
    {
        None,
        VeryBad,
        Bad,
        Ok,
        Good,
        amazing
    }
}
