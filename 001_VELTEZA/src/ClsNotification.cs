/*
 * Defines two data shapes for a notification exchange. ClsNotificationPayload carries the
 * P-prefixed fields plus P_MODE. ResNotification repeats those fields and adds EReturn, EError,
 * message fields and Tabix. Newtonsoft.Json attributes mark which payload fields stay out of JSON.
 */
using Newtonsoft.Json;
using System;

namespace VELTEZA
{
    public class ClsNotificationPayload
    {

        public string PZzcontDemand { get; set; }
        public string PWert1 { get; set; }
        public string PVkont { get; set; }
        public string PTelNumber { get; set; }
        public string PTariftyp { get; set; }

        /// <summary>
        /// With JsonIgnore, Newtonsoft.Json neither writes nor reads this property, so a start date
        /// set here never reaches the JSON text.
        /// </summary>
        [JsonIgnore]
        public string PStartDate { get; set; }

        public string PRemark { get; set; }
        public string PRelation { get; set; }
        public string PQmart { get; set; }
        public string PPriok { get; set; }
        public string PPoletype { get; set; }
        public string PName2 { get; set; }
        public string PName1 { get; set; }
        public string PName { get; set; }
        public string PMobNumber { get; set; }
        public string PHeadDesc { get; set; }
        public string PHead { get; set; }
        public string PError { get; set; }

        /// <summary>
        /// Skipped by Newtonsoft.Json, just like PStartDate.
        /// </summary>
        [JsonIgnore]
        public string PEnddate { get; set; }
        public string PAklasse { get; set; }
        public string PAdvamt { get; set; }
        public string PAddress { get; set; }
        /// <summary>
        /// The only payload field without a counterpart in ResNotification.
        /// </summary>
        public string P_MODE { get; set; }
    }


    public class ResNotification
    {

        public string PZzcontDemand { get; set; }
        public string PWert1 { get; set; }
        public string PVkont { get; set; }
        public string PTelNumber { get; set; }
        public string PTariftyp { get; set; }
        /// <summary>
        /// Typed as object, so Newtonsoft.Json fills it with whatever token arrives: a string, a
        /// number, null, or a JObject or JArray. Under default settings a date-like string becomes
        /// a DateTime.
        /// </summary>
        public Object PStartDate { get; set; }
        public string PRemark { get; set; }
        public string PRelation { get; set; }
        public string PQmart { get; set; }
        public string PPriok { get; set; }
        public string PPoletype { get; set; }
        public string PName2 { get; set; }
        public string PName1 { get; set; }
        public string PName { get; set; }
        public string PMobNumber { get; set; }
        public string PHeadDesc { get; set; }
        public string PHead { get; set; }
        public string PError { get; set; }
        /// <summary>
        /// Typed as object for the same reason as PStartDate.
        /// </summary>
        public Object PEnddate { get; set; }
        public string PAklasse { get; set; }
        public string PAdvamt { get; set; }
        public string PAddress { get; set; }
        public string EReturn { get; set; }
        public string EError { get; set; }
        public string Msort { get; set; }
        public string Msgid { get; set; }
        public string Msgty { get; set; }
        public string Msgno { get; set; }
        public string Msgv1 { get; set; }
        public string Msgv2 { get; set; }
        public string Msgv3 { get; set; }
        public string Msgv4 { get; set; }
        public string Msgpr { get; set; }
        public string Msgtx { get; set; }
        /// <summary>
        /// The only field that is neither a string nor an object. When the JSON lacks it, it stays
        /// 0.
        /// </summary>
        public int Tabix { get; set; }
    }
}
