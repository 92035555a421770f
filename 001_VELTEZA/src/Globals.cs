/*
 * Supplies fixed in-memory sample data for the app's bill history, payments, consumption, alerts,
 * accounts, payment centres and side menu, plus the data class for one bill-history row. Every
 * getter in Globals builds a new list on each call, so a caller that adds, removes or edits items
 * never changes what the next caller gets. Only GetMenuList reads outside state: it picks Hindi or
 * English titles from DashboardPage.Lang at the moment it is called, so a menu built before a
 * language change keeps its old titles until it is rebuilt. All values, dates and amounts
 * included, are display strings, and nothing here parses or sorts them.
 */
using System.Collections.Generic;

namespace VELTEZA
{
    /// <summary>
    /// One bill-history row as shown to the user. Every field is text, so dates are day.month.year
    /// strings, BillUnit carries its unit suffix inside the value, and Amount is a bare number such
    /// as the string 600 rather than a decimal.
    /// </summary>
    public class ClsBillHistory
    {
        public string BillDate { get; set; }
        public string DueDate { get; set; }
        public string BillNumber { get; set; }
        public string BillBasis { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string BillUnit { get; set; }
        public string Status { get; set; }
        public string Amount { get; set; }
    }
    /// <summary>
    /// Static holder with no fields, so its methods share no state and can be called in any order.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Returns six rows that share the same bill number, dates, unit and status and differ only
        /// in Amount, which runs 600, 500, 700, 800, 900, 400 in list order; summing the parsed
        /// amounts gives 3900.
        /// </summary>
        public static List<ClsBillHistory> GetBillHistoryList()
        {
            return new List<ClsBillHistory>()
            {
                new ClsBillHistory() { BillDate="17.05.2017", DueDate="06.06.2017",  BillNumber="10048027014", BillBasis="Actual",
                FromDate="17.05.2017", ToDate="17.05.2017", BillUnit="254KWH", Status="Paid", Amount="600" },
                new ClsBillHistory() { BillDate="17.05.2017", DueDate="06.06.2017",  BillNumber="10048027014", BillBasis="Actual",
                FromDate="17.05.2017", ToDate="17.05.2017", BillUnit="254KWH", Status="Paid", Amount="500" },
                new ClsBillHistory() { BillDate="17.05.2017", DueDate="06.06.2017",  BillNumber="10048027014", BillBasis="Actual",
                FromDate="17.05.2017", ToDate="17.05.2017", BillUnit="254KWH", Status="Paid", Amount="700" },
                new ClsBillHistory() { BillDate="17.05.2017", DueDate="06.06.2017",  BillNumber="10048027014", BillBasis="Actual",
                FromDate="17.05.2017", ToDate="17.05.2017", BillUnit="254KWH", Status="Paid", Amount="800" },
                new ClsBillHistory() { BillDate="17.05.2017", DueDate="06.06.2017",  BillNumber="10048027014", BillBasis="Actual",
                FromDate="17.05.2017", ToDate="17.05.2017", BillUnit="254KWH", Status="Paid", Amount="900" },
                new ClsBillHistory() { BillDate="17.05.2017", DueDate="06.06.2017",  BillNumber="10048027014", BillBasis="Actual",
                FromDate="17.05.2017", ToDate="17.05.2017", BillUnit="254KWH", Status="Paid", Amount="400" }

            };
        }        

        /// <summary>
        /// Three alerts, each a Title and a Description; any dates are written inside the
        /// description text, so nothing can sort or filter these by date.
        /// </summary>
        public static List<ClsSmartPrepaidAlerts> GetSmartMeterAlerts()
        {
            return new List<ClsSmartPrepaidAlerts>()
            {
                new ClsSmartPrepaidAlerts() { Title="Disconnection Notice", Description="Dear Customer, Your connection will be close on 23 Aug 2018, To continue please contact customer care" },
                new ClsSmartPrepaidAlerts() { Title="Disconnection Done", Description="Dear Customer, Your connection closed on 23 Aug 2018, To start connection please recharge your account" },
                new ClsSmartPrepaidAlerts() { Title="Outage Alert", Description="Dear Customer, The outage details : 10 Aug 2018 10 am to 2 pm" },
                
            };

        }

        /// <summary>
        /// Five identical payment rows, so a list bound to this shows five equal entries; Date and
        /// PaymentDate hold the same value in each.
        /// </summary>
        public static List<ClsPayementHistory> GetPaymentHistoryList()
        {
            return new List<ClsPayementHistory>()
            {
                new ClsPayementHistory() {Date="20.04.2017", Amount="610", BillType="Energy Charges", ModeOfPayment="Net Banking", PaymentDate="20.04.2017"},
                new ClsPayementHistory() {Date="20.04.2017", Amount="610", BillType="Energy Charges", ModeOfPayment="Net Banking", PaymentDate="20.04.2017"},
                new ClsPayementHistory() {Date="20.04.2017", Amount="610", BillType="Energy Charges", ModeOfPayment="Net Banking", PaymentDate="20.04.2017"},
                new ClsPayementHistory() {Date="20.04.2017", Amount="610", BillType="Energy Charges", ModeOfPayment="Net Banking", PaymentDate="20.04.2017"},
                new ClsPayementHistory() {Date="20.04.2017", Amount="610", BillType="Energy Charges", ModeOfPayment="Net Banking", PaymentDate="20.04.2017"}
            };
        }

        /// <summary>
        /// Six readings one month apart, newest first, that differ only in ReadingDate. Reading
        /// keeps its KW suffix inside the string, while Consumption is a bare number with its unit
        /// held separately in Unit.
        /// </summary>
        public static List<ClsConsumption> GetConsumptionHistoryList()
        {
            return new List<ClsConsumption>()
            {
                new ClsConsumption() {ReadingDate="17.05.2017", Reading="23006KW", Consumption="254", MDI="0.01 KW", Meter="43028687", Unit="KWH"},
                new ClsConsumption() {ReadingDate="17.04.2017", Reading="23006KW", Consumption="254", MDI="0.01 KW", Meter="43028687", Unit="KWH"},
                new ClsConsumption() {ReadingDate="17.03.2017", Reading="23006KW", Consumption="254", MDI="0.01 KW", Meter="43028687", Unit="KWH"},
                new ClsConsumption() {ReadingDate="17.02.2017", Reading="23006KW", Consumption="254", MDI="0.01 KW", Meter="43028687", Unit="KWH"},
                new ClsConsumption() {ReadingDate="17.01.2017", Reading="23006KW", Consumption="254", MDI="0.01 KW", Meter="43028687", Unit="KWH"},
                new ClsConsumption() {ReadingDate="17.12.2016", Reading="23006KW", Consumption="254", MDI="0.01 KW", Meter="43028687", Unit="KWH"}
            };
        }

        /// <summary>
        /// Three accounts with the same Name and different CANumber values, each twelve characters
        /// long, which is the most the outage page's CA entry accepts.
        /// </summary>
        public static List<ClsBillPayment> GetBillPaymentList()
        {
            return new List<ClsBillPayment>()
            {
                new ClsBillPayment() {CANumber="060000000038", Name="Mr.Sample Customer." },
                new ClsBillPayment() {CANumber="060000000125", Name="Mr.Sample Customer."},
                new ClsBillPayment() {CANumber="060000000302", Name="Mr.Sample Customer."}
            };
        }
        /// <summary>
        /// Four payment centres sharing one Address, and the last three also share the same Center
        /// text, so Center cannot serve as a unique key.
        /// </summary>
        public static List<ClsThroughCA> GetCAList()
        {
            return new List<ClsThroughCA>()
            {
                new ClsThroughCA() {Center="Moti Bagh-I", Address="Postmaster, Post Office MOTI BAGH(SUB OFFICE),SOUTH WEST DELHI,DELHI(DL),India(IN),Pin Code:-110021" },
                new ClsThroughCA() {Center="Moti Bagh-II", Address="Postmaster, Post Office MOTI BAGH(SUB OFFICE),SOUTH WEST DELHI,DELHI(DL),India(IN),Pin Code:-110021"},
                new ClsThroughCA() {Center="Moti Bagh-II", Address="Postmaster, Post Office MOTI BAGH(SUB OFFICE),SOUTH WEST DELHI,DELHI(DL),India(IN),Pin Code:-110021"},
                new ClsThroughCA() {Center="Moti Bagh-II", Address="Postmaster, Post Office MOTI BAGH(SUB OFFICE),SOUTH WEST DELHI,DELHI(DL),India(IN),Pin Code:-110021"}
            };
        }

       
        /// <summary>
        /// Both branches add the same fourteen items in the same order, so any code that maps a
        /// selected index to a page works in either language. Keep the two lists aligned when
        /// adding or removing entries.
        /// </summary>
        public static List<ClsMenu> GetMenuList()
        {
           List<ClsMenu> list = new List<ClsMenu>();
            // Only the exact value hi selects Hindi; any other value, including null or empty,
            // falls through to the English titles.
            if (DashboardPage.Lang == "hi")
            {
                list.Add(new ClsMenu() { Icon = "home.png", Title = "होम" }); 
                list.Add(new ClsMenu() { Icon = "new_schme.png", Title = "नया कनेक्शन" }); 
                list.Add(new ClsMenu() { Icon = "pymnt_cntre.png", Title = "निकटतम भुगतान केंद्र" }); 
                list.Add(new ClsMenu() { Icon = "know_yr_meter.png", Title = "वीडियो/मीडिया" });
                list.Add(new ClsMenu() { Icon = "pymnt_rcpt.png", Title = "प्रस्ताव और योजनाएँ" }); 
                list.Add(new ClsMenu() { Icon = "ntfcn_req.png", Title = "अधिसूचना का अनुरोध स्थिति" }); 
                list.Add(new ClsMenu() { Icon = "theft_cmplnt.png", Title = "चोरी की शिकायत" }); 
                list.Add(new ClsMenu() { Icon = "myprfl.png", Title = "मेरी प्रोफाइल" });
                // Profile and account entries use the same icon file, so the icon alone does not
                // tell these two entries apart.
                list.Add(new ClsMenu() { Icon = "myprfl.png", Title = "मेरा खाता" });
                list.Add(new ClsMenu() { Icon = "ConservationIcon.png", Title = "  ऊर्जा संरक्षण टिप्स" });
                list.Add(new ClsMenu() { Icon = "UploadDificit.png", Title = "  अपलोड डेफिसिट डॉक्यूमेंट" });
                list.Add(new ClsMenu() { Icon = "fdbck.png", Title = "प्रतिपुष्टि" }); 
                list.Add(new ClsMenu() { Icon = "cntct_us.png", Title = "हमसे संपर्क करें" }); 
                list.Add(new ClsMenu() { Icon = "rate_us.png", Title = "हमें रेटिंग दें" }); 
            }
            else
            {
                list.Add(new ClsMenu() { Icon = "home.png", Title = "Home" }); 
                list.Add(new ClsMenu() { Icon = "new_schme.png", Title = "New Connection" });
                list.Add(new ClsMenu() { Icon = "pymnt_cntre.png", Title = "Nearest Payment Center" });
                list.Add(new ClsMenu() { Icon = "know_yr_meter.png", Title = "Video/Media" });
                list.Add(new ClsMenu() { Icon = "pymnt_rcpt.png", Title = "Offer and scheme" });
                list.Add(new ClsMenu() { Icon = "ntfcn_req.png", Title = "Notification Request Status" }); 
                list.Add(new ClsMenu() { Icon = "theft_cmplnt.png", Title = "Theft Complaint" });
                list.Add(new ClsMenu() { Icon = "myprfl.png", Title = "My Profile" }); 
                list.Add(new ClsMenu() { Icon = "myprfl.png", Title = "My Account" });
                list.Add(new ClsMenu() { Icon = "ConservationIcon.png", Title = "  Energy Conservation Tips" });
                list.Add(new ClsMenu() { Icon = "UploadDificit.png", Title = "  Upload Deficit Documents" });
                list.Add(new ClsMenu() { Icon = "fdbck.png", Title = "Feedback" });
                list.Add(new ClsMenu() { Icon = "cntct_us.png", Title = "Contact Us" }); 
                list.Add(new ClsMenu() { Icon = "rate_us.png", Title = "Rate Us" }); 
            }
            // Index 0 is Home and index 13 is the rating entry in both languages; for example,
            // index 8 is the account entry in either list.
            return list;
        }

    }
  
}
