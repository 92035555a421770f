/*
 * Stores a toolbar user name and raises PropertyChanged as "SetUserName" on each assignment, so
 * bound views can refresh.
 */
using System.ComponentModel;

namespace VELTEZA
{
    public class ToolbarVM : INotifyPropertyChanged
    {
        string username;
        public event PropertyChangedEventHandler PropertyChanged;

        public string SetUserName
        {
            set 
            {
                username = value;
                // Fires on every set, even when the value is unchanged.
                OnPropertyChanged("SetUserName");
            }
            get { return username; }        }

        public void OnPropertyChanged(string propertyName)
        {
            // With no handlers attached, there is nothing to notify.
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
