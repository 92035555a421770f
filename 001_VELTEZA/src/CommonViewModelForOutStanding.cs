namespace VELTEZA
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using Xamarin.Forms;
    using SQLite;

    /// <summary>
    /// Common view model for out standing.
    /// </summary>
    public class CommonViewModelForOutStanding : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when property changed.
        /// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The db connection.
        /// </summary>
        SQLiteConnection dbcon;
        string billMonth, dueDate, amount;
        string prevamount;

        /// <summary>
        /// The CA list.
        /// </summary>
		List<CADetails> CAList = new List<CADetails>();

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="T:VELTEZA.CommonViewModelForOutStanding"/> class.
        /// </summary>
        public CommonViewModelForOutStanding()
        {
            dbcon = DependencyService.Get<ISQLite>().GetConnection();
        }

        /// <summary>
        /// Gets or sets the sets the CA list.
        /// </summary>
        /// <value>The sets the CA list.</value>
        public List<CADetails> SetCAList
        {
            get
            {
                return CAList;
            }
            set
            {
                CAList = value;
                OnPropertyChanged("SetCAList");
            }
        }

        /// <summary>
        /// Gets or sets the sets the bill month.
        /// </summary>
        /// <value>The sets the bill month.</value>
        public string SetBillMonth
        {
            get
            {
                return billMonth;
            }
            set
            {
                billMonth = value;
                OnPropertyChanged("SetBillMonth");
            }

        }

        /// <summary>
        /// Gets or sets the sets the due date.
        /// </summary>
        /// <value>The sets the due date.</value>
        public string SetDueDate
        {
            get
            {
                try
                {
                    return dueDate;
                }
                catch (Exception)
                {
                    return dueDate;
                }
                
            }
            set
            {
                dueDate = value;
                OnPropertyChanged("SetDueDate");
            }

        }

        /// <summary>
        /// Gets or sets the sets the amount.
        /// </summary>
        /// <value>The sets the amount.</value>
        public string SetAmount
        {
            get
            {
                return amount;
            }
            set
            {
                amount = value;
                OnPropertyChanged("SetAmount");
            }

        }

        /// <summary>
        /// Sets the binding.
        /// </summary>
        public void SetBinding()
        {
            dbcon = DependencyService.Get<ISQLite>().GetConnection();
            // Only the first stored bill is used. With no rows, nothing is set and no change
            // notices are raised.
            ClsOutstanding Clout = dbcon.Table<ClsOutstanding>().FirstOrDefault();

            if (Clout != null)
            {

                // The amount is shown exactly as stored, with no number formatting.
                SetAmount = Clout.PaybleAmount;

                try
                {
                    // A null DueDate makes Trim throw, so it goes through both catch blocks rather
                    // than this check.
                    if (!string.IsNullOrEmpty(Clout.DueDate.Trim()))
                    {
                        string[] strDt = Clout.DueDate.Split('/');
                        if(strDt != null)
                        {
                            // Stored due date is read as month/day/year: part 0 is the month, part
                            // 1 the day, part 2 the year. A non-numeric part, an out-of-range day
                            // or month, or fewer than three parts throws here and goes to the
                            // fallback.
                            DateTime formatedDate = new DateTime(Convert.ToInt32(strDt[2]), Convert.ToInt32(strDt[0]), Convert.ToInt32(strDt[1]));
                            // Invariant culture keeps the dd-MM-yyyy digits the same whatever the
                            // device culture is.
                            SetDueDate = formatedDate.ToString("dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }
                catch (Exception)
                {
                    // The fallback swaps the first two parts as text without checking them, so
                    // "a/b/c" is shown as "b-a-c".
                    try
                    {
                        string[] strDt = Clout.DueDate.Split('/');
                        string _dueDate = string.Empty;
                        if (strDt != null)
                        {
                            _dueDate = $"{strDt[1]}-{strDt[0]}-{strDt[2]}";
                        }
                        if (! string.IsNullOrEmpty(_dueDate))
                        {
                            SetDueDate = _dueDate;
                        }
                    }
                    catch (Exception)
                    {
                        // Fewer than three parts, or a null DueDate, also fails in the fallback,
                        // so the raw stored string is shown.
                        SetDueDate = Clout.DueDate;
                    }
                }

                SetBillMonth = Clout.BillMonth;
            }

        }

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        public void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, raising the event is skipped.
            if (PropertyChanged == null)
            {
                return;
            }
            
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
