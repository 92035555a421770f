/*
 * View model holding an ObservableCollection of ClsSmartMeterConsumption that starts empty;
 * replacing the collection raises PropertyChanged for ConsumptionList.
 */
using VELTEZA;
using System.ComponentModel;

namespace VELTEZA
{
    public class SMConsumptionVM : INotifyPropertyChanged
    {
        private System.Collections.ObjectModel.ObservableCollection<ClsSmartMeterConsumption> list;

        public System.Collections.ObjectModel.ObservableCollection<ClsSmartMeterConsumption> ConsumptionList
        {
            get { return list; }
            set
            {
                list = value;
                // Adds and removes inside the collection are reported by the collection itself,
                // not here.
                OnPropertyChanged("ConsumptionList");
            }
        }



        public SMConsumptionVM()
        {
            // Goes through the property, so the notification fires, though nothing can have
            // subscribed yet.
            ConsumptionList = new System.Collections.ObjectModel.ObservableCollection<ClsSmartMeterConsumption>();
        }

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string PropName)
        {
            // Skips raising the event when no handler is subscribed.
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(PropName));
        }

        #endregion

        
    }
}
