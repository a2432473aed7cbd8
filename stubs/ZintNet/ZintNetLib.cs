// Stand-in for the ZintNet barcode library (ZintNetLib.dll), which no registry here serves.
// Only what the label designer calls: CreateBarcode as a content check for GS1 DataBar
// Expanded Stacked. It parses the "[AI]data" element strings and throws on content that such a
// symbol cannot hold; it draws nothing.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ZintNet
{
    public enum Symbology
    {
        DatabarExpandedStacked
    }

    public class ZintNetLib
    {
        // Fixed data lengths of the common numeric application identifiers.
        private static readonly Dictionary<string, int> FixedLengths = new Dictionary<string, int>
        {
            { "00", 18 }, { "01", 14 }, { "02", 14 }, { "11", 6 }, { "12", 6 }, { "13", 6 },
            { "15", 6 }, { "16", 6 }, { "17", 6 }, { "20", 2 }, { "410", 13 }, { "411", 13 },
            { "412", 13 }, { "413", 13 }, { "414", 13 }, { "415", 13 }
        };

        private const int MaxNumericDigits = 74;
        private const int MaxAlphanumeric = 41;

        /// <summary>
        /// Checks the content for the symbology; throws ArgumentException when it is not valid.
        /// </summary>
        public void CreateBarcode(Symbology symbology, string data)
        {
            if (string.IsNullOrEmpty(data))
                throw new ArgumentException("No data.");

            var matches = Regex.Matches(data, @"\[(\d{2,4})\]([^\[\]]*)");
            int consumed = 0;
            int digits = 0, others = 0;
            foreach (Match m in matches)
            {
                if (m.Index != consumed)
                    throw new ArgumentException("Data outside an [AI] element.");
                consumed = m.Index + m.Length;

                string ai = m.Groups[1].Value;
                string value = m.Groups[2].Value;
                if (value.Length == 0)
                    throw new ArgumentException("AI (" + ai + ") has no data.");
                if (FixedLengths.TryGetValue(ai, out int length))
                {
                    if (value.Length != length || !Regex.IsMatch(value, @"^\d+$"))
                        throw new ArgumentException("AI (" + ai + ") needs " + length + " digits.");
                }
                else if (value.Length > 90 || !Regex.IsMatch(value, @"^[!-~ ]+$"))
                {
                    throw new ArgumentException("AI (" + ai + ") has invalid data.");
                }

                foreach (char c in ai + value)
                {
                    if (char.IsDigit(c)) digits++; else others++;
                }
            }
            if (consumed == 0 || consumed != data.Length)
                throw new ArgumentException("Data must be [AI]data elements.");
            if (digits > MaxNumericDigits || others > MaxAlphanumeric || digits + 2 * others > MaxNumericDigits)
                throw new ArgumentException("Data too long for GS1 DataBar Expanded.");
        }
    }
}
