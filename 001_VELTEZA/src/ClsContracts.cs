/*
 * Plain contract record; MoveInDate and MoveOutDate are non-nullable, so an unset date reads as
 * DateTime.MinValue, not null.
 */
using System;

namespace VELTEZA
{
  public  class ClsContracts
    {
        public string ContractID { get; set; }
        public string Description { get; set; }
        public string ContractAccountID { get; set; }
        public string DivisionID { get; set; }
        public string PremiseID { get; set; }
        public DateTime MoveInDate { get; set; }
        public DateTime MoveOutDate { get; set; }
        public string ProcessingStatus { get; set; }
    }
}
