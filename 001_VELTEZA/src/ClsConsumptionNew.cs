/*
 * Row of consumption history returned by the remote service and cached in the SQLite table of the
 * same name, with two computed properties that format its date and reading for display.
 */
using Newtonsoft.Json;
using SQLite;
using System;

namespace VELTEZA
{
    public class ClsConsumptionNew
    {
        public string CaNumber { get; set; }
        public string IAccount { get; set; }
        public string IContract { get; set; }
        public string IPartner { get; set; }
        public string Gernr { get; set; }
        public DateTime Adattats { get; set; }
        public string Dummy4 { get; set; }
        public string Dummy5 { get; set; }
        public string Dummy6 { get; set; }
        public string Dummy7 { get; set; }
        public string GetDate
        {
            get
            {
                // The invariant culture keeps the day.month.two-digit-year form the same on every
                // device.
                return Adattats.ToString("dd.MM.yy", System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        public string GetReading
        {
            get
            {
                // Joins Dummy4 and Dummy6 with a space; a null part becomes an empty string.
                return Dummy4 + " " + Dummy6;
            }
        }

    }
}
