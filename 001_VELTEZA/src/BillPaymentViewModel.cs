/*
 * Holds a list of CADetails for binding, and raises PropertyChanged whenever SetBillPaymentList is
 * given a whole new list.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace VELTEZA
{
    public class BillPaymentViewModel : INotifyPropertyChanged
    {
        List<CADetails> listBillPayment = new List<CADetails>();
        public BillPaymentViewModel()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public List<CADetails> SetBillPaymentList
        {
            set
            {
                // Only reassignment notifies: adding items to the returned List raises nothing,
                // because List has no change events.
                listBillPayment = value;
                OnPropertyChanged("SetBillPaymentList");
            }
            get
            {
                return listBillPayment;
            }
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
