/*
 * Decodes hex strings into text, using an encoding chosen by name. HexToText calls GetChsFromHex,
 * which parses the hex into bytes and decodes them with GetEncoding; HexToText then turns NUL
 * characters into spaces and trims. GetEncoding falls back to ASCII when the name is empty,
 * contains "ASCII" or is not recognised.
 */
using System;
using System.Text;

namespace RFIDLabel.Utils
{
    public class RFIDConvert
    {

        /// <summary>
        /// 得到数组内容数组
        /// </summary>
        /// <returns></returns>
        public static string HexToText(String hex, string TextEncoding)
        {
            string strChs = "";

            try
            {
                // NUL bytes become spaces before the Trim below, so zero padding at either end
                // vanishes: "41420000" in ASCII gives "AB". NULs inside the text stay as spaces.
                strChs = GetChsFromHex(hex, TextEncoding).Replace('\0', ' ');
            }
            catch (Exception e)
            {
                throw e;
            }

            return strChs.Trim();
        }



        /// <summary>
        /// convert (hex => chs_string)
        /// </summary>
        /// <param name="hex">hex</param>
        /// <returns>decoded Chinese characters.</returns>
        private static string GetChsFromHex(string hex, string TextEncoding)
        {
            if (hex == null)
                throw new ArgumentNullException("hex");

            // Input of odd length gets "00" appended before parsing.
            if (hex.Length % 2 != 0)
            {
                hex += "00";
            }

            byte[] bytes = new byte[hex.Length / 2];

            for (int i = 0; i < bytes.Length; ++i)
            {
                try
                {
                    bytes[i] = byte.Parse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    // Any pair that is not hex becomes this ArgumentException, which replaces the
                    // original parse error.
                    throw new ArgumentException("hex is not a valid hex number!", "hex");
                }
            }
            return GetEncoding(TextEncoding).GetString(bytes);
        }

        public static Encoding GetEncoding(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return Encoding.ASCII;
            }
            if (name.Contains("ASCII"))
            {
                return Encoding.ASCII;
            }


            string str = name;
            // The text before the first '(' is used as the encoding name, so "GB2312(Simplified
            // Chinese)" looks up "GB2312"; a '(' at index 0 leaves the whole name.
            int index = name.IndexOf('(');
            if (index > 0)
                str = name.Substring(0, index);

            try
            {
                // An unknown name throws and lands in the catch, which returns ASCII instead of an
                // error.
                return Encoding.GetEncoding(str);
            }
            catch
            {
                return Encoding.ASCII;
            }

        }



    }
}
