/*
 * Holds one bill record as received, mostly as strings, with read-only helpers that turn its four
 * DateTime fields into short text and join two fields into a unit label for display. The Get
 * properties compute on each read from their backing setters, so they never go stale but cannot be
 * assigned. Amounts stay as strings, so any arithmetic needs parsing first.
 */
using System;
using System.Globalization;

namespace VELTEZA
{
    public class ClsBillDetails
    {
        public bool OpenItem { get; set; }
        public bool CheckDisputes { get; set; }
        public string FilterScreen { get; set; }
        public string Partnerkey { get; set; }
        public string Addselkey { get; set; }
        public string Opbel { get; set; }
        public string Billt { get; set; }
        public string Massbill1 { get; set; }
        public string Massbill2 { get; set; }
        public string Billstatus { get; set; }
        public string Consu { get; set; }
        public string Mdi { get; set; }
        public string Reb { get; set; }
        public string Totamount { get; set; }
        public string Totarea { get; set; }
        public string Demand { get; set; }
        public string Energy { get; set; }
        public string Electricity { get; set; }
        public string Fixed { get; set; }
        public string Subsd { get; set; }
        public string Other { get; set; }
        public string Lpsc { get; set; }
        public string Lpscp { get; set; }
        public string Nta { get; set; }
        public string DvbNta { get; set; }
        public string FuelCharges { get; set; }
        public string Surcharge { get; set; }
        public string DueDateLow { get; set; }
        public string DueDateHigh { get; set; }
        public DateTime Bldat { get; set; }
        /// <summary>
        /// Two-digit day, two-digit month and the last two digits of the year, separated by dots;
        /// the invariant culture keeps this fixed whatever the device locale. An unset Bldat is
        /// DateTime.MinValue and prints as 01.01.01. GetDueDate, GetFromDate and GetToDate do the
        /// same for Faedn, Ab and Bis.
        /// </summary>
        public string GetBillDate
        {
            get
            {
                return Bldat.ToString("dd.MM.yy", CultureInfo.InvariantCulture);
            }
        }
        public DateTime Faedn { get; set; }

        public string GetDueDate
        {
            get
            {
                return Faedn.ToString("dd.MM.yy", CultureInfo.InvariantCulture);
            }
        }
        public DateTime Ab { get; set; }
        public string GetFromDate
        {
            get
            {
                return Ab.ToString("dd.MM.yy", CultureInfo.InvariantCulture);
            }
        }
        public DateTime Bis { get; set; }
        public string GetToDate
        {
            get
            {
                return Bis.ToString("dd.MM.yy", CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// String concatenation turns a null part into empty text, so two nulls give a single
        /// space; Consu 120 with Massbill1 KWH gives 120 KWH.
        /// </summary>
        public string GetBillUnit{ get { return Consu + " " + Massbill1; } }
        public string Label1 { get; set; }
        public string Label2 { get; set; }
        public string Label3 { get; set; }
        public string Label4 { get; set; }
        public string Label5 { get; set; }
        public string Label6 { get; set; }
        public string Label7 { get; set; }
        public string Label8 { get; set; }
        public string Label9 { get; set; }

        public string SrNo { get; set; }

    }
}
