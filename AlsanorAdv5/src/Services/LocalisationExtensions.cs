/*
 * Formats prices as currency strings for a currency code by choosing a NumberFormatInfo per code.
 * Most codes are mapped to a culture in the static constructor and built once into a cache. INR
 * maps only to a culture name and is built fresh on every call, because its digit grouping depends
 * on the price. CreateNumberFormat clones a culture's format and then applies per-culture
 * overrides of symbol, separators and patterns. Unknown codes log a warning and fall back to the
 * device's current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Alsanor.Adv5.Services
{
    public static class LocalisationExtensions
    {
        /// <summary>
        /// Runs once before first use; the two dictionaries declared at the bottom already exist
        /// here because static field initialisers run before the static constructor body. Keys are
        /// matched case-sensitively, so "usd" finds nothing.
        /// </summary>
        static LocalisationExtensions()
        {
            NumberFormatForCurrency["USD"] = CreateNumberFormat("en-US");
            NumberFormatForCurrency["EUR"] = CreateNumberFormat("de-DE");
            NumberFormatForCurrency["GBP"] = CreateNumberFormat("en-GB");
            NumberFormatForCurrency["CAD"] = CreateNumberFormat("en-CA");
            NumberFormatForCurrency["SEK"] = CreateNumberFormat("sv-SE");
            NumberFormatForCurrency["DKK"] = CreateNumberFormat("da-DK");
            NumberFormatForCurrency["NOK"] = CreateNumberFormat("no");
            NumberFormatForCurrency["CHF"] = CreateNumberFormat("de-CH");
            NumberFormatForCurrency["AUD"] = CreateNumberFormat("en-AU");
            NumberFormatForCurrency["NZD"] = CreateNumberFormat("en-NZ");
            NumberFormatForCurrency["JPY"] = CreateNumberFormat("ja-JP");
            NumberFormatForCurrency["HKD"] = CreateNumberFormat("zh-HK");
            NumberFormatForCurrency["SGD"] = CreateNumberFormat("zh-SG");
            NumberFormatForCurrency["TWD"] = CreateNumberFormat("zh-TW");
            NumberFormatForCurrency["ILS"] = CreateNumberFormat("he-IL");
            NumberFormatForCurrency["RUB"] = CreateNumberFormat("ru-RU");
            NumberFormatForCurrency["SAR"] = CreateNumberFormat("ar-SA");
            NumberFormatForCurrency["ZAR"] = CreateNumberFormat("en-ZA");
            NumberFormatForCurrency["ZAR"] = CreateNumberFormat("af-ZA");
            NumberFormatForCurrency["TRY"] = CreateNumberFormat("tr-TR");
            NumberFormatForCurrency["AED"] = CreateNumberFormat("ar-AE");
            NumberFormatForCurrency["BRL"] = CreateNumberFormat("pt-BR");
            NumberFormatForCurrency["PLN"] = CreateNumberFormat("pl-PL");
            NumberFormatForCurrency["RON"] = CreateNumberFormat("ro-RO");
            NumberFormatForCurrency["PHP"] = CreateNumberFormat("en-PH");
            NumberFormatForCurrency["IDR"] = CreateNumberFormat("id-ID");
            NumberFormatForCurrency["EGP"] = CreateNumberFormat("ar-EG");
            NumberFormatForCurrency["HUF"] = CreateNumberFormat("hu-HU");
            NumberFormatForCurrency["MXN"] = CreateNumberFormat("es-MX");
            NumberFormatForCurrency["MYR"] = CreateNumberFormat("ms-MY");
            NumberFormatForCurrency["COP"] = CreateNumberFormat("es-CO");
            NumberFormatForCurrency["BGN"] = CreateNumberFormat("bg-BG");
            NumberFormatForCurrency["CLP"] = CreateNumberFormat("es-CL");
            NumberFormatForCurrency["HRK"] = CreateNumberFormat("hr");
            NumberFormatForCurrency["THB"] = CreateNumberFormat("th-TH");
            NumberFormatForCurrency["DZD"] = CreateNumberFormat("ar-DZ");
            NumberFormatForCurrency["KRW"] = CreateNumberFormat("ko");
            NumberFormatForCurrency["LBP"] = CreateNumberFormat("ar-LY");
            // Only the culture name is stored, so the format is rebuilt per call with the actual
            // price instead of being cached.
            LazyNumberFormatForCurrency["INR"] = "hi-IN";
        }

        /// <summary>
        /// Get the localised version of the price.
        /// </summary>
        public static string GetLocalisedPrice(this double price, string currencyCode)
        {
            // The price is passed along only so INR grouping can depend on it.
            var currencyCultureInfo = GetNumberFormatForCurrency(currencyCode, price);

            // C2 always prints exactly two decimals; for example 1234.5 with USD gives $1,234.50.
            var localisedPrice = price.ToString("C2", currencyCultureInfo);
            // Any no-break space the culture puts between groups or beside the symbol becomes a
            // plain space, so the returned string holds only ordinary spaces.
            return localisedPrice.Replace(NonBreakingSpace, " ");
        }

        public static string GetLocalisedPrice(this decimal price, string currencyCode)
        {
            // The double is used only to choose INR grouping; the text below is formatted from the
            // decimal itself.
            var currencyCultureInfo = GetNumberFormatForCurrency(currencyCode, decimal.ToDouble(price));

            var localisedPrice = price.ToString("C2", currencyCultureInfo);
            return localisedPrice.Replace(NonBreakingSpace, " ");
        }

        private static NumberFormatInfo GetNumberFormatForCurrency(string currencyCode, double price)
        {
            // Cached formats are returned as the same shared instance each time, so a caller that
            // modified one would change every later price in that currency.
            if (NumberFormatForCurrency.TryGetValue(currencyCode, out NumberFormatInfo result))
            {
                return result;
            }

            if (LazyNumberFormatForCurrency.ContainsKey(currencyCode))
            {
                var cultureName = LazyNumberFormatForCurrency[currencyCode];
                // Nothing is added to the cache here.
                return CreateNumberFormat(cultureName, price);
            }

            // The warning fires for any code not registered in the static constructor, and the
            // device culture's own symbol then appears instead of the requested code. A null code
            // makes TryGetValue throw before this point.
            NLog.Log.Logger<LocalisationService>().Warn("missing NumberFormatInfo for currency {0} ", currencyCode);
            return (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
        }

        /// <summary>
        /// Returns a writable copy of the culture's number format, adjusted by exact culture name;
        /// price matters only for hi-IN and defaults to 0.
        /// </summary>
        private static NumberFormatInfo CreateNumberFormat(string cultureName, double price = 0.0)
        {
            NumberFormatInfo result;
            try
            {
                // The clone is needed because a culture's NumberFormat may be read-only, and the
                // overrides below write to it.
                result = (NumberFormatInfo)CultureInfo.CreateSpecificCulture(cultureName).NumberFormat.Clone();
            }
            catch (Exception)
            {
                // If the platform doesn't know the culture, en-US is used, but the overrides below
                // still match on the requested name, so a failed de-CH still gets the CHF symbol
                // on en-US separators.
                result = (NumberFormatInfo)CultureInfo.CreateSpecificCulture("en-US").NumberFormat.Clone();
            }

            if (cultureName == "de-CH")
            {
                result.CurrencySymbol = "CHF";
                result.CurrencyGroupSeparator = " ";
            }

            if (cultureName == "sv-SE")
            {
                result.CurrencyGroupSeparator = ".";
                result.NumberGroupSeparator = ".";
                result.CurrencyNegativePattern = 3;
                // Positive pattern 3 puts the symbol after the number with a space, so 1234
                // becomes 1.234,00 kr when the culture uses a decimal comma and kr as its symbol.
                result.CurrencyPositivePattern = 3;
            }

            if (cultureName == "da-DK")
            {
                // The da-DK symbol is set in a later block; both blocks always apply, since they
                // touch different properties.
                result.CurrencyNegativePattern = 3;
                result.CurrencyPositivePattern = 3;
            }

            if (cultureName == "no")
            {
                result.CurrencyNegativePattern = 3;
                result.CurrencyPositivePattern = 3;
            }

            if (cultureName == "ru-RU")
            {
                result.CurrencySymbol = "RUB";
                result.CurrencyNegativePattern = 3;
                result.CurrencyPositivePattern = 3;
            }

            if (cultureName == "he-IL") { result.CurrencySymbol = "ILS"; }
            if (cultureName == "tr-TR") { result.CurrencySymbol = "TRY"; }

            if (cultureName == "ar-SA")
            {
                result.CurrencySymbol = "SAR";
                result.CurrencyDecimalSeparator = ".";
                result.NumberDecimalSeparator = ".";
                result.CurrencyGroupSeparator = ",";
                result.NumberGroupSeparator = ",";
                // Pattern 2 puts the symbol before the number with a space, so 1234 becomes SAR
                // 1,234.00.
                result.CurrencyNegativePattern = 2;
                result.CurrencyPositivePattern = 2;
            }

            if (cultureName == "ar-AE")
            {
                result.CurrencySymbol = "AED";
                result.CurrencyDecimalSeparator = ".";
                result.NumberDecimalSeparator = ".";
                result.CurrencyGroupSeparator = ",";
                result.NumberGroupSeparator = ",";
            }

            if (cultureName == "hi-IN")
            {
                result.CurrencySymbol = "INR";

                // indian numeric formating (3rd grouping is 1000, the following are 100000)
                if (price > 9999)
                {
                    // The first group holds three digits and each further group two, so 123456
                    // becomes 1,23,456.00. Prices up to 9999 keep plain three-digit groups, which
                    // print the same for four digits.
                    result.CurrencyGroupSizes = new int[] { 3, 2 };
                }
                else
                {
                    result.CurrencyGroupSizes = new int[] { 3 };
                }
            }

            if (cultureName == "ja-JP") { result.CurrencySymbol = "JPY"; }

            if (cultureName == "af-ZA")
            {
                result.CurrencySymbol = "R";
                // Pattern 0 puts the symbol directly before the number, so 1234 becomes R1 234,00.
                result.CurrencyPositivePattern = 0;
                result.CurrencyDecimalSeparator = ",";
                result.NumberDecimalSeparator = ",";
                result.CurrencyGroupSeparator = " ";
                result.NumberGroupSeparator = " ";
            }

            if (cultureName == "pl-PL") { result.CurrencySymbol = "PLN"; }
            if (cultureName == "en-PH") { result.CurrencySymbol = "PHP"; }

            if (cultureName == "ar-EG")
            {
                result.CurrencySymbol = "EGP";
                result.CurrencyDecimalSeparator = ".";
                result.NumberDecimalSeparator = ".";
                result.CurrencyGroupSeparator = ",";
                result.NumberGroupSeparator = ",";
            }

            if (cultureName == "zh-TW") { result.CurrencySymbol = "NT$"; }
            if (cultureName == "zh-HK") { result.CurrencySymbol = "$"; }
            if (cultureName == "da-DK") { result.CurrencySymbol = "kr"; }
            if (cultureName == "ro-RO") { result.CurrencySymbol = "RON"; }
            if (cultureName == "bg-BG") { result.CurrencySymbol = "BGN"; }

            if (cultureName == "ar-DZ")
            {
                result.CurrencySymbol = "DZD";
                result.CurrencyDecimalSeparator = ".";
                result.NumberDecimalSeparator = ".";
                result.CurrencyGroupSeparator = ",";
                result.NumberGroupSeparator = ",";
            }

            if (cultureName == "ko") { result.CurrencySymbol = "KRW"; }

            if (cultureName == "ar-LY")
            {
                result.CurrencySymbol = "LBP";
                result.CurrencyDecimalSeparator = ".";
                result.NumberDecimalSeparator = ".";
                result.CurrencyGroupSeparator = ",";
                result.NumberGroupSeparator = ",";
            }

            if (cultureName == "es-CL")
            {
                // Pattern 0 places the symbol directly before the number with no space.
                result.CurrencyPositivePattern = 0;
            }

            if (cultureName == "hr")
            {
                result.CurrencySymbol = "HRK";
            }

            if (cultureName == "th-TH")
            {
                result.CurrencySymbol = "THB";
            }

            if (cultureName == "zh-SG")
            {
                result.CurrencySymbol = "S$";
            }

            // Each branch tests the exact name, so cultures with no branch, such as en-US, come
            // back unchanged from the platform data.
            return result;
        }

        /// <summary>
        /// Filled only by the static constructor and only read afterwards.
        /// </summary>
        private static readonly Dictionary<string, NumberFormatInfo> NumberFormatForCurrency = new Dictionary<string, NumberFormatInfo>();
        private static readonly Dictionary<string, string> LazyNumberFormatForCurrency = new Dictionary<string, string>();

        /// <summary>
        /// The U+00A0 no-break space that GetLocalisedPrice swaps for a plain space.
        /// </summary>
        private const string NonBreakingSpace = "\u00A0";
    }
}
