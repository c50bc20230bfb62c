/*
 * StsticValue holds process-wide static settings for digit counts and the group separator. It
 * builds number strings from them, parses them back and produces custom format patterns. Changing
 * a static field affects every later call.
 */
using System.Data.OleDb;
using System.Globalization;

namespace DataAccess
{
    public class StsticValue
    {
        public static int s_QtyFormat = 2;
        public static int s_PriceFormat = 2;
        public static int s_CurrencyFormat = 5;
        public static string s_NumberGroupSeparator = ",";

        public static bool s_UsingTimeInFunctionsAndReports = false;

        /// <summary>
        /// When s_QtyFormat is 0, it uses "0.##" with the current culture, so 3.456 gives "3.46"
        /// and 3 gives "3". Otherwise it uses "N" with s_QtyFormat decimals, e.g. 1234.5 with 2
        /// gives "1,234.50".
        /// </summary>
        public static string GetQtyFormates(double d)
        {
            if (s_QtyFormat == 0)
                return d.ToString("0.##");
            // A new NumberFormatInfo starts from invariant-style defaults, so the decimal point is
            // '.' and groups are three digits. Only the separator and the decimal count come from
            // the static settings.
            NumberFormatInfo NFI = new NumberFormatInfo();
            NFI.NumberGroupSeparator = s_NumberGroupSeparator;
            NFI.NumberDecimalDigits = s_QtyFormat;
            return d.ToString("N", NFI);
        }

        public static string GetPriceFormates(double d)
        {
            NumberFormatInfo NFI = new NumberFormatInfo();
            NFI.NumberGroupSeparator = s_NumberGroupSeparator;
            NFI.NumberDecimalDigits = s_PriceFormat;
            return d.ToString("N", NFI);
        }
        public static string GetCurrencyFormates(double d)
        {
            NumberFormatInfo NFI = new NumberFormatInfo();
            NFI.NumberGroupSeparator = s_NumberGroupSeparator;
            NFI.NumberDecimalDigits = s_CurrencyFormat;
            return d.ToString("N", NFI);
        }
        /// <summary>
        /// Reverses the "N" formatting: double.Parse's default styles allow group separators, so
        /// "1,234.50" gives 1234.5. Bad text throws FormatException.
        /// </summary>
        public static double GetDoubleFromFormated(string s)
        {
            NumberFormatInfo NFI = new NumberFormatInfo();
            NFI.NumberGroupSeparator = s_NumberGroupSeparator;
            return double.Parse(s, NFI);
        }

        /// <summary>
        /// Builds a custom pattern. With "," and 2 digits it gives "#,##0.00", and with 0 digits it
        /// gives "#,0.".
        /// </summary>
        public static string getQtyFormatString()
        {
            return string.Format("{0}{1}{2}{3}{4}{5}",
                "#", s_NumberGroupSeparator, new string('#', s_QtyFormat), "0", ".", new string('0', s_QtyFormat));
        }
        public static string getPriceFormatString()
        {
            return string.Format("{0}{1}{2}{3}{4}{5}",
                "#", s_NumberGroupSeparator, new string('#', s_PriceFormat), "0", ".", new string('0', s_PriceFormat));
        }
        public static string getCurrencyFormatString()
        {
            return string.Format("{0}{1}{2}{3}{4}{5}",
                "#", s_NumberGroupSeparator, new string('#', s_CurrencyFormat), "0", ".", new string('0', s_CurrencyFormat));
        }
        /// <summary>
        /// Builds a standard percent format that uses the price digit count, e.g. "P2" turns 0.125
        /// into a two-decimal percentage.
        /// </summary>
        public static string getPercentFormatString()
        {
            return "P" + s_PriceFormat.ToString();
        }
    }
}
