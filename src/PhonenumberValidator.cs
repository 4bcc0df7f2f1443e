/*
 * Checks phone numbers written in international form against per-country number patterns.
 * validatePhonenumber strips a leading "+" or "00", takes the next two digits as the calling code,
 * and matches the remaining digits against the pattern chosen for that code.
 * isEmptyOrContainsPrefilledContent separately reports whether a field is blank or holds only one
 * of the calling codes from CountryCallingCode. No state is kept, and a new Regex is built on each
 * validation.
 */
using System;
using System.Text.RegularExpressions;

namespace LanraRen
{
    class PhonenumberValidator
    {
        private static string PhonenumberNL
        {
            get
            {
                return "^6\\d{8}$";
            }
        }


        private static string PhonenumberBE
        {
            get
            {
                return "^4(5[56]\\d{6}|6(0|[5-8])\\d{6}|[7-9]\\d{7})$";
            }
        }

        private static string PhonenumberDE
        {
            get
            {
                return "^1(5\\d{9}|76\\d{8}|609\\d{7}|(?!609)[67]\\d{8})$";
            }
        }

        private static string PhonenumberFR
        {
            get
            {
                return "^[67]\\d{8}$";
            }
        }

        private static string PhonenumberES
        {
            get
            {
                return "^(6\\d{8}|7[1-9]\\d{7})$";
            }
        }

        private static string PhonenumberEN
        {
            get
            {
                return "^7([1345789]\\d{8}|624\\d{6})$";
            }
        }

        public static bool isEmptyOrContainsPrefilledContent(string phonenumber)
        {
            // A value matches here only if it is exactly equal to a listed calling code; a code
            // followed by any further digits does not count as prefilled.
            return string.IsNullOrWhiteSpace(phonenumber) || CountryCallingCode.GetCallingCodes().Exists(x => x == phonenumber);
        }

        public static bool validatePhonenumber(string phonenumber)
        {
            // Numbers with no international prefix, such as a national "06…" form, are rejected
            // outright.
            if (phonenumber.StartsWith("+") || phonenumber.StartsWith("00"))
            {
                string prefix;
                string phonenumberNumber;

                if (phonenumber.StartsWith("+"))
                {
                    // This guard keeps Substring(1, 2) in range, so "+3" returns false. "+31"
                    // passes it and leaves an empty remainder, which the NL pattern then rejects.
                    if (phonenumber.Length < 3)
                    {
                        return false;
                    }
                    // The calling code is always taken as two digits. For example, "+31612345678"
                    // gives prefix "31" and remainder "612345678", which matches the NL pattern (a
                    // 6 followed by eight digits).
                    prefix = phonenumber.Substring(1, 2);
                    phonenumberNumber = phonenumber.Substring(3);
                }
                else
                {
                    if (phonenumber.Length < 4)
                    {
                        return false;
                    }
                    prefix = phonenumber.Substring(2, 2);
                    phonenumberNumber = phonenumber.Substring(4);
                }

                Regex regex = null;

                switch (prefix)
                {
                    case "31":
                        regex = new Regex(PhonenumberNL);
                        break;
                    case "32":
                        regex = new Regex(PhonenumberBE);
                        break;
                    case "33":
                        regex = new Regex(PhonenumberFR);
                        break;
                    case "34":
                        regex = new Regex(PhonenumberES);
                        break;
                    case "44":
                        regex = new Regex(PhonenumberEN);
                        break;
                    case "49":
                        regex = new Regex(PhonenumberDE);
                        break;
                }

                // For a prefix not listed in the switch, regex stays null and the number is
                // accepted without any pattern check.
                if (regex != null && !regex.IsMatch(phonenumberNumber))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}
