/*
 * Holds one bill-payment menu entry, whose Title is both displayed and matched on tap.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    class BillPaymentMenu
    {
        public String Title { get; set; }
    } // BillPaymentMenu
}
