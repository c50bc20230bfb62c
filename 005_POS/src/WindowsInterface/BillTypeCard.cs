using System;

namespace WindowsInterface
{
    public class BillTypeCard
    {
        /// <summary>
        /// Price type of a bill type, a customer or the POS options, kept as an int in the
        /// database. Price1..Price6 read the material card columns PR1..PR6; the other members are
        /// flags that are combined with one of them.
        /// The PT_ names are the minimum price types of the user pricing (1..7) and lastPrice is the
        /// flag name of CustPrice: each is another name of the same value.
        /// </summary>
        [Flags]
        public enum PriceType
        {
            None = 0,
            Price1 = 2,
            Price2 = 4,
            Price3 = 8,
            Price4 = 16,
            Price5 = 32,
            Price6 = 64,
            /// <summary>Last price of the material in any bill.</summary>
            LastPrice = 128,
            /// <summary>Last price of the material to the bill's customer.</summary>
            CustPrice = 256,
            /// <summary>Use the customer's own price type first.</summary>
            CustPriceType = 512,
            /// <summary>The customer's last price of the material's biggest unit first.</summary>
            spBiggerUnityPrice = 1024,

            PT_Wholesale = Price1,
            PT_HalfWholesale = Price2,
            PT_Ex1 = Price3,
            PT_Ex2 = Price4,
            PT_Retail = Price5,
            PT_Ex3 = Price6,
            PT_LastPrice = LastPrice,
            lastPrice = CustPrice,
            spCustomPriceFirst = CustPriceType,
        }
    }
}
