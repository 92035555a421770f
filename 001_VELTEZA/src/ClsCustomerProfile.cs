/*
 * Holds a flat set of customer, address, contact, message and billing values in one class that has
 * no behaviour of its own. It has only auto-properties, so nothing here validates, converts or
 * links the fields, and whatever fills an instance decides which fields carry data. Most values
 * are typed as string, including dates, amounts and codes, with a few bool flags and two int
 * fields, so readers must parse and null-check them themselves.
 */
using System;
namespace VELTEZA
{
    /// <summary>
    /// No constructor sets anything, so a new instance has null in every string, false in every
    /// bool and 0 in each int until a caller assigns them.
    /// </summary>
    public class ClsCustomerProfile
    {
        /// <summary>
        /// The Orgtype/Orgkey, Addseltype/Addselkey and Partnertype/Partnerkey pairs are separate
        /// strings, and the class never checks that a key is set when its type is.
        /// </summary>
        public string Orgtype { get; set; }
        public string Orgkey { get; set; }
        public string Addseltype { get; set; }
        public string Addselkey { get; set; }
        public string Partnertype { get; set; }
        public string Partnerkey { get; set; }
        public string Uname { get; set; }
        /// <summary>
        /// AgentActive and CcActive default to false, so an instance where they were never assigned
        /// reads the same as one explicitly set inactive.
        /// </summary>
        public bool AgentActive { get; set; }
        public bool CcActive { get; set; }

        /// <summary>
        /// The address fields below include numbered variants kept side by side, such as Name1 to
        /// Name4, PostCode1 to PostCode3 and HouseNum1 to HouseNum3, and no code here chooses
        /// between them or joins them.
        /// </summary>
        public string DescripLong { get; set; }
        public string Addrpartner { get; set; }
        public string Addrnumber { get; set; }
        /// <summary>
        /// Xdfadr is false unless assigned.
        /// </summary>
        public bool Xdfadr { get; set; }
        public string Title { get; set; }
        public string TitleText { get; set; }
        public string Type { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string Name4 { get; set; }
        public string NameCo { get; set; }
        public string City1 { get; set; }
        public string City2 { get; set; }
        /// <summary>
        /// Postal codes are strings, so leading zeros and non-numeric characters survive unchanged.
        /// </summary>
        public string PostCode1 { get; set; }
        public string PostCode2 { get; set; }
        public string PostCode3 { get; set; }
        public string Pcode1Ext { get; set; }
        public string Pcode2Ext { get; set; }
        public string Pcode3Ext { get; set; }
        public string PoBox { get; set; }
        /// <summary>
        /// PoBoxNum is a bool, unlike the string PoBox fields around it, so it can hold only a
        /// yes/no value and not a box number.
        /// </summary>
        public bool PoBoxNum { get; set; }
        public string PoBoxLoc { get; set; }
        public string PoBoxReg { get; set; }
        public string PoBoxCty { get; set; }
        public string Postalarea { get; set; }
        public string Transpzone { get; set; }
        public string Street { get; set; }
        public string Streetabbr { get; set; }
        public string HouseNum1 { get; set; }
        public string HouseNum2 { get; set; }
        public string HouseNum3 { get; set; }
        public string StrSuppl1 { get; set; }
        public string StrSuppl2 { get; set; }
        public string StrSuppl3 { get; set; }
        public string Location { get; set; }
        public string Building { get; set; }
        public string Floor { get; set; }
        public string Roomnumber { get; set; }
        /// <summary>
        /// Country, Langu and Region are free text, and no length or code format is enforced.
        /// </summary>
        public string Country { get; set; }
        public string Langu { get; set; }
        public string Region { get; set; }
        public string Taxjurcode { get; set; }
        public string Name { get; set; }
        public string Relationship { get; set; }
        public string Relationshipwith { get; set; }
        public string HomeCity { get; set; }
        public string Regiontxt { get; set; }
        /// <summary>
        /// Contact values appear more than once in this class, for example TelNumber and Mobile
        /// below and SmtpAddr further down, and setting one never updates another.
        /// </summary>
        public string TelnrLandline { get; set; }
        public string TelnrMobile { get; set; }
        public string EmailAddress { get; set; }

        public string Vkont { get; set; }
        public string SuppAddr { get; set; }
        public string TelNumber { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// Move dates are text rather than DateTime, so their format is whatever the source
        /// supplies, and any comparison or sort must parse them first.
        /// </summary>
        public string MoveInDate { get; set; }
        public string MoveOutDate { get; set; }
        /// <summary>
        /// EReturncode starts at 0, so an assigned 0 cannot be told apart from an unset value.
        /// </summary>
        public int EReturncode { get; set; }
        public string Firstname { get; set; }
        public string Middlename { get; set; }
        public string Lastname { get; set; }
        public string Housetyp { get; set; }
        public string Houseno { get; set; }
        public string Officetyp { get; set; }
        public string Officeno { get; set; }
        public string Shedno { get; set; }
        public string Plotno { get; set; }
        public string Khasrano { get; set; }
        public string Portion { get; set; }
        public string Additionalinfo { get; set; }
        public string Block { get; set; }
        public string Category { get; set; }
        public string Pocket { get; set; }
        public string Sector { get; set; }
        public string Phase { get; set; }
        public string Landmark { get; set; }
        public string Sarea1 { get; set; }
        public string Sarea2 { get; set; }
        public string Zone { get; set; }
        public string Zonetxt { get; set; }
        public string Marea { get; set; }
        public string Mareatxt { get; set; }
        public string State { get; set; }
        public string Pinid { get; set; }
        public string Regiogroup { get; set; }
        /// <summary>
        /// MovedIn, MovedOut and DataEntry are independent flags, and nothing stops MovedIn and
        /// MovedOut from being true at the same time.
        /// </summary>
        public bool MovedIn { get; set; }
        public bool MovedOut { get; set; }
        public bool DataEntry { get; set; }

        public string ZzDladdr { get; set; }

        //Mobility message 
        public string Id { get; set; }
        /// <summary>
        /// Number, LogNo, LogMsgNo and the MessageV1 to MessageV4 values are strings, so numeric
        /// values among them are kept as text.
        /// </summary>
        public string Number { get; set; }
        public string Message { get; set; }
        public string LogNo { get; set; }
        public string LogMsgNo { get; set; }
        public string MessageV1 { get; set; }
        public string MessageV2 { get; set; }
        public string MessageV3 { get; set; }
        public string MessageV4 { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Extkey and Extvalue are two separate strings, and nothing ties a value to its key or
        /// prevents one from being set without the other.
        /// </summary>
        public string Extkey { get; set; }
        public string Extvalue { get; set; }
        public string Dummy1 { get; set; }
        public string Dummy2 { get; set; }
        public string Dummy3 { get; set; }
        public string Consnumber { get; set; }
        /// <summary>
        /// Flgdefault is false unless assigned.
        /// </summary>
        public bool Flgdefault { get; set; }
        public string SmtpAddr { get; set; }
        public string Remark { get; set; }
        public string Updateflag { get; set; }
        public string FaxNumber { get; set; }
        public string FaxExtens { get; set; }
        public string Flag { get; set; }
        public string VGetContact { get; set; }
        public string GetData { get; set; }
        public string UriType { get; set; }
        public string UriScreen { get; set; }
        public string UriAddr { get; set; }

        /// <summary>
        /// The amount-like values that follow, such as Totamount, FuelCharges and Surcharge, are
        /// strings, so totals cannot be summed or compared without parsing, and a null or empty
        /// value must be handled by the reader.
        /// </summary>
        public string Opbel { get; set; }
        public string Billt { get; set; }
        public string Bldat { get; set; }
        public string Faedn { get; set; }
        public string Consu { get; set; }
        public string Massbill1 { get; set; }
        public string Mdi { get; set; }
        public string Massbill2 { get; set; }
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
        public string Billstatus { get; set; }
        public string Ab { get; set; }
        public string Bis { get; set; }
        public string FuelCharges { get; set; }
        public string Surcharge { get; set; }
        /// <summary>
        /// Msgid to Msgtx form a second set of message fields beside Number, Message and MessageV1
        /// to MessageV4 above, and the two sets are never synchronised.
        /// </summary>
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
        /// Tabix starts at 0 like EReturncode, so 0 is also the value it has when never set.
        /// </summary>
        public int Tabix { get; set; }

        public string SymbDest { get; set; }
        public string RecvrType { get; set; }
        public string Umand { get; set; }
        public string TelExtens { get; set; }

    }
}
