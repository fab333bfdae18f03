using System.Text.RegularExpressions;

namespace BRARETEC.Mobile.POS.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Search a match in a string with a regular expresions
        /// </summary>
        /// <param name="value">String to analize</param>
        /// <param name="regularExpresion">Regular Expression</param>
        /// <returns>Value with match</returns>
        public static string GetMatchFromRegularExpresion(this string value, string regularExpresion)
        {
            string returnValue = string.Empty;
            if (!string.IsNullOrEmpty(value))
            {
                Match match = new Regex(regularExpresion).Match(value);
                returnValue = match.Value;
            }

            return returnValue;
        }

    }
}
