/*
 * Holds the consumption list a page binds to. Only assigning SetConsumptionList raises
 * PropertyChanged, named after that property, so bound views reload.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace VELTEZA
{
    public class ConsumptionViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts empty rather than null, so a binding read before any assignment gets an empty
        /// list.
        /// </summary>
        List<ClsConsumptionNew> listConsumption = new List<ClsConsumptionNew>();

        public event PropertyChangedEventHandler PropertyChanged;

        public List<ClsConsumptionNew> SetConsumptionList
        {
            set
            {
                listConsumption = value;
                OnPropertyChanged("SetConsumptionList");
            }
            get
            {
                return listConsumption;
            }
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
