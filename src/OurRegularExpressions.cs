/*
 * Both checks accept only strings made of one or more ASCII digits 0–9; an empty string fails, and
 * a null argument throws.
 */
using System.Text.RegularExpressions;

namespace TorriNia
{
    class OurRegularExpressions
    {
        public static bool IsFrameNumberAllowed(string text)
        {
            Regex regex = new Regex("^[0-9]+$");
            return regex.IsMatch(text);
        }

        public static bool IsFrameExtractionFormatAllowed(string text)
        {
            Regex regex = new Regex("^[0-9]+$");
            return regex.IsMatch(text);
        }
    }
}
