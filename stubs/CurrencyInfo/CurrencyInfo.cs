// Stands in for the outside number-to-Arabic-words classes CurrencyInfo and ToWord that
// CurrencyDB.GetValueAsWord uses: only the members it calls. The numbers themselves are put into
// words by Humanizer with its Arabic locale.
using System;
using System.Globalization;
using Humanizer;

namespace DataAccess
{
    /// <summary>
    /// The names of a currency and of its part, in the forms Arabic counting needs: one (1), two
    /// (2), three to ten (310) and eleven to ninety-nine (1199), and how many decimal places the
    /// part takes.
    /// </summary>
    public class CurrencyInfo
    {
        public enum Currencies
        {
            Syria
        }

        public string CurrencyCode { get; set; }
        public bool IsCurrencyNameFeminine { get; set; }
        public string EnglishCurrencyName { get; set; }
        public string EnglishPluralCurrencyName { get; set; }
        public string EnglishCurrencyPartName { get; set; }
        public string EnglishPluralCurrencyPartName { get; set; }
        public string Arabic1CurrencyName { get; set; }
        public string Arabic2CurrencyName { get; set; }
        public string Arabic310CurrencyName { get; set; }
        public string Arabic1199CurrencyName { get; set; }
        public string Arabic1CurrencyPartName { get; set; }
        public string Arabic2CurrencyPartName { get; set; }
        public string Arabic310CurrencyPartName { get; set; }
        public string Arabic1199CurrencyPartName { get; set; }
        public byte PartPrecision { get; set; }
        public bool IsCurrencyPartNameFeminine { get; set; }

        public CurrencyInfo(Currencies currency)
        {
            // Syria is the only currency asked for: the pound (feminine) of 100 piastres.
            CurrencyCode = "SYP";
            IsCurrencyNameFeminine = true;
            EnglishCurrencyName = "Syrian Pound";
            EnglishPluralCurrencyName = "Syrian Pounds";
            EnglishCurrencyPartName = "Piaster";
            EnglishPluralCurrencyPartName = "Piasters";
            Arabic1CurrencyName = "ليرة سورية";
            Arabic2CurrencyName = "ليرتان سوريتان";
            Arabic310CurrencyName = "ليرات سورية";
            Arabic1199CurrencyName = "ليرة سورية";
            Arabic1CurrencyPartName = "قرش";
            Arabic2CurrencyPartName = "قرشان";
            Arabic310CurrencyPartName = "قروش";
            Arabic1199CurrencyPartName = "قرشاً";
            PartPrecision = 2;
            IsCurrencyPartNameFeminine = false;
        }
    }

    /// <summary>
    /// An amount written out in Arabic words with the currency's names.
    /// </summary>
    public class ToWord
    {
        private static readonly CultureInfo Arabic = new CultureInfo("ar");

        private decimal m_Number;
        private CurrencyInfo m_Currency;

        public ToWord(decimal number, CurrencyInfo currency)
        {
            m_Number = number;
            m_Currency = currency;
        }

        /// <summary>
        /// The whole units, then "و" and the parts rounded to PartPrecision places; a zero side
        /// is left out unless the whole amount is zero.
        /// </summary>
        public string ConvertToArabic()
        {
            decimal value = Math.Abs(m_Number);
            long whole = (long)decimal.Truncate(value);
            decimal scale = 1;
            for (int i = 0; i < m_Currency.PartPrecision; i++)
                scale *= 10;
            long part = (long)decimal.Round((value - whole) * scale, MidpointRounding.AwayFromZero);
            if (part == scale)
            {
                whole++;
                part = 0;
            }

            string text = "";
            if (whole > 0 || part == 0)
                text = Counted(whole, m_Currency.IsCurrencyNameFeminine, m_Currency.Arabic1CurrencyName, m_Currency.Arabic2CurrencyName,
                    m_Currency.Arabic310CurrencyName, m_Currency.Arabic1199CurrencyName);
            if (part > 0)
            {
                string partText = Counted(part, m_Currency.IsCurrencyPartNameFeminine, m_Currency.Arabic1CurrencyPartName, m_Currency.Arabic2CurrencyPartName,
                    m_Currency.Arabic310CurrencyPartName, m_Currency.Arabic1199CurrencyPartName);
                text = text == "" ? partText : text + " و " + partText;
            }
            return m_Number < 0 ? "سالب " + text : text;
        }

        /// <summary>
        /// A count with its noun: one puts the noun first ("ليرة واحدة"), two is the dual noun
        /// alone, and otherwise the last two digits choose the plural (3-10), the singular
        /// accusative (11-99) or the singular (hundreds, thousands...). An empty form falls back
        /// to the singular.
        /// </summary>
        private static string Counted(long count, bool feminine, string name1, string name2, string name310, string name1199)
        {
            GrammaticalGender gender = feminine ? GrammaticalGender.Feminine : GrammaticalGender.Masculine;
            if (count == 1)
                return name1 + " " + count.ToWords(gender, Arabic);
            if (count == 2 && !string.IsNullOrEmpty(name2))
                return name2;

            long rest = count % 100;
            string name = name1;
            if (rest >= 3 && rest <= 10)
                name = name310;
            else if (rest >= 11 && rest <= 99)
                name = name1199;
            if (string.IsNullOrEmpty(name))
                name = name1;
            return count.ToWords(gender, Arabic) + " " + name;
        }
    }
}
