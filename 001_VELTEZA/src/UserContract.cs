/*
 * Flat contract-account record of string identifiers with no logic; holding IDs as strings keeps
 * any leading zeros that a numeric type would drop.
 */
namespace VELTEZA
{
    public class UserContract
    {
        public string ContractAccountID { get; set; }
        public string AccountID { get; set; }
        public string Description { get; set; }
        public string BudgetBillingProcedure { get; set; }
        public string IncomingPaymentMethodID { get; set; }
        /// <summary>
        /// Five numbered slots rather than a list, so a sixth method needs a new property and every
        /// reader of these fields must check each slot.
        /// </summary>
        public string OutgoingPaymentMethodID1 { get; set; }
        public string OutgoingPaymentMethodID2 { get; set; }
        public string OutgoingPaymentMethodID3 { get; set; }
        public string OutgoingPaymentMethodID4 { get; set; }
        public string OutgoingPaymentMethodID5 { get; set; }
        public string IncomingPaymentBankAccountID { get; set; }
        public string OutgoingPaymentBankAccountID { get; set; }
        public string IncomingPaymentPaymentCardID { get; set; }
        public string OutgoingPaymentPaymentCardID { get; set; }
        public string AccountAddressID { get; set; }
        public string BillToAccountID { get; set; }
        public string BillToAccountAddressID { get; set; }
        public string AlternativePayeeID { get; set; }
        public string AlternativePayerID { get; set; }
        public string CountryID { get; set; }
    }
}
