/*
 * Pairs a CA number with a meter number; SmartPrepaidAlertPage fills one and passes it to its view
 * model's data command.
 */
namespace VELTEZA
{
    public class ClsAlertsRequest
    {
        public string CaNumber { get; set; }
        public string MeterNumber { get; set; }
    }
}
