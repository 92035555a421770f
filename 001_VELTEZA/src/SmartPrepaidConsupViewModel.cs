namespace VELTEZA
{
    /// <summary>
    /// View model of SmartPrepaidConsumptionPage; its consumption list is the one SMConsumptionListView reads.
    /// </summary>
    public class SmartPrepaidConsupViewModel : SMConsumptionVM
    {
    }
}
