/*
 * Carries one payment's extra and discount amounts, pay type, first payment, customer id, customer
 * name and notes, starting at zero, an empty id and empty text.
 */
using System;
using System.Windows.Forms;

using DataAccess;

namespace POS
{
    public class PaymentStruct
    {
        public double ExtraVal = 0;
        public double DiscaVal = 0;
        public int PayType = 0;
        public double FirstPay = 0;
        public Guid CustGUID = Guid.Empty;
        public string CustomerName = "";
        public string Notes = "";

    }
}
