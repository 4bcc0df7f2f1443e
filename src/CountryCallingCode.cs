using System.Collections.Generic;

namespace LanraRen
{
    public class CountryCallingCode
    {
        /// <summary>
        /// Keys are case-sensitive; "EN" is the key mapped to +44.
        /// </summary>
        private static Dictionary<string, string> CallingCodes = new Dictionary<string, string>()
        {
            { "NL", "+31" },
            { "BE", "+32" },
            { "FR", "+33" },
            { "ES", "+34" },
            { "EN", "+44" },
            { "DE", "+49" }
        };

        /// <summary>
        /// Gets all available country codes with a calling code
        /// </summary>
        /// <returns></returns>
        public static List<string> GetCountryCodes()
        {
            // Returns a copy, so callers cannot alter the table.
            return new List<string>(CallingCodes.Keys);
        }

        /// <summary>
        /// Gets all available calling codes
        /// </summary>
        /// <returns></returns>
        public static List<string> GetCallingCodes()
        {
            return new List<string>(CallingCodes.Values);
        }

        /// <summary>
        /// Get the default country code
        /// </summary>
        /// <returns>Default country code</returns>
        public static string GetDefaultCountryCode()
        {
            return "NL";
        }

        /// <summary>
        /// Converts a country code into the calling code
        /// </summary>
        /// <param name="countryCode">Country code for which the calling code is required</param>
        /// <returns>Calling code</returns>
        public static string GetCallingCodeOfCountry(string countryCode)
        {
            // A null country code makes ContainsKey throw rather than fall back.
            if (CallingCodes.ContainsKey(countryCode))
                return CallingCodes[countryCode];
            else
            {
                // Any unknown code yields the default's entry, so "NL" must stay in the table or
                // this lookup throws.
                return CallingCodes[GetDefaultCountryCode()]; // Default to The Netherlands
            }
        }

    }
}
