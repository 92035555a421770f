/*
 * Holds the bill list a page binds to. Only assigning SetBillList raises PropertyChanged, named
 * after that property, so bound views reload; adding to or removing from the current list notifies
 * nobody.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace VELTEZA
{
    public class BillHistoryViewModel : INotifyPropertyChanged
    {
        List<ClsBillDetails> listBill = new List<ClsBillDetails>();

        public event PropertyChangedEventHandler PropertyChanged;

        public List<ClsBillDetails> SetBillList
        {
            set
            {
                listBill = value;
                OnPropertyChanged("SetBillList");
            }
            get
            {
                return listBill;
            }
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
