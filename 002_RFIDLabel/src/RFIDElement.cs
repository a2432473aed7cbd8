/*
 * Stores the configuration of an RFID label element as properties, most of which this class only
 * holds, copies and persists. FormatReadData post-processes a string read from a tag in two steps.
 * It first trims the string to ReadLength characters, then converts it according to ReadFormat
 * using the private hex helpers. Each helper returns its input unchanged when it can't convert,
 * except the check-value helper, which returns "00". Clone, Serialize and Deserialize each call
 * the LabelElement version first and then layer this class's settings on top of that result.
 */
using System;
using System.Drawing;
using Newtonsoft.Json.Linq;

namespace RFIDLabel
{
    public class RFIDElement : LabelElement
    {
        /// <summary>
        /// A new element gets a 4 × 3 mm footprint and is locked and visible, under the name
        /// "RFID".
        /// </summary>
        public RFIDElement()
        {
            Name = "RFID";
            SizeInMm = new SizeF(4.0f, 3.0f);
            Locked = true;
            Visible = true;
        }

        /// <summary>
        /// Data and HexData share the same default and are assigned through SetProperty, while the
        /// other settings are plain auto-properties.
        /// </summary>
        private string _data = "12345678";
        public string Data 
        { 
            get { return _data; }
            set { SetProperty(ref _data, value); }
        }
        private string _hexData = "12345678";
        public string HexData 
        { 
            get { return _hexData; }
            set { SetProperty(ref _hexData, value); }
        }
        public string EncoderType { get; set; } = "UHF EPC Gen 2/ISO 18000-6C";
        public RFIDWriteDataTypeent WriteDataType { get; set; } = RFIDWriteDataTypeent.Hex;
        public string TextEncoding { get; set; } = "ASCII";
        public RFIDAlignmentent Alignment { get; set; } = RFIDAlignmentent.after0;
        public bool IsDoubleWord { get; set; } = false;
        public bool ReadTag { get; set; } = false;
        public string ReadBank { get; set; } = "TID";
        /// <summary>
        /// ReadLength is signed. A positive value keeps that many characters from the right of the
        /// read data, a negative value keeps that many from the left, and 0 keeps everything.
        /// </summary>
        public int ReadLength { get; set; } = 0;
        /// <summary>
        /// Selects the conversion FormatReadData applies after trimming; the default FM only
        /// reverses the byte order.
        /// </summary>
        public RFIDReadFormatent ReadFormat { get; set; } = RFIDReadFormatent.FM;
        
        public bool SaveToFile { get; set; } = false;
        public string SaveFilePath { get; set; } = "";
        public string SaveFileFormat { get; set; } = "PRINTSERIALNUM,DATAREAD,DATETIME";
        public bool SubmitToUrl { get; set; } = false;
        public string SubmitUrl { get; set; } = "";
        public int Timeout { get; set; } = 3000;
        public bool PrintMarkOnFail { get; set; } = false;
        public bool ErrorOnDuplicate { get; set; } = true;
        public int RetryCount { get; set; } = 1;

        // Write Settings
        public string WriteBank { get; set; } = "EPC";
        public int WriteStartBlock { get; set; } = 0;
        public string Power { get; set; } = "打印机默认(12db)";

        // HF Access Password
        public bool UseAccessPasswordForHF { get; set; } = false;
        public int AccessPasswordBlockHF { get; set; } = 1;
        public string AccessPasswordKeyHF { get; set; } = "KEYA";

        // New fields for UHF
        public RFIDAccessent EpcAccess { get; set; }
        public RFIDAccessent UserAccess { get; set; }
        public RFIDAccessent AccessReservedAccess { get; set; }
        public string NewAccessPwd { get; set; } = "12345678";
        public bool NewAccessPwdFromDb { get; set; } = false;
        public string NewAccessPwdField { get; set; } = "";
        public string OldAccessPwd { get; set; } = "12345678";
        public bool OldAccessPwdFromDb { get; set; } = false;
        public string OldAccessPwdField { get; set; } = "";
        public bool UseKillPwd { get; set; } = false;
        public string KillPwd { get; set; } = "12345678";
        public bool KillPwdFromDb { get; set; } = false;
        public string KillPwdField { get; set; } = "";

        // New fields for HF
        public string KeyANewPwd { get; set; } = "";
        public string KeyBNewPwd { get; set; } = "";
        public string KeyAOldPwd { get; set; } = "FFFFFFFFFFFF";
        public string KeyBOldPwd { get; set; } = "FFFFFFFFFFFF";

        /// <summary>
        /// Null or empty input is returned as is. Trimming runs before conversion, so ReadLength
        /// counts raw characters, not converted ones. A ReadFormat value with no case in the switch
        /// leaves the trimmed text unchanged.
        /// </summary>
        public string FormatReadData(string rawData)
        {
            if (string.IsNullOrEmpty(rawData)) return rawData;

            string result = rawData;

            // Apply Length From Right or From Left
            int len = ReadLength;
            if (len != 0)
            {
                // Input no longer than |ReadLength| is kept whole. Example: "A1B2C3D4" with
                // ReadLength 4 becomes "C3D4", with -4 it becomes "A1B2", and with 10 it stays as
                // is.
                if (result.Length > Math.Abs(len))
                {
                    if (len > 0)
                    {
                        result = result.Substring(result.Length - len);
                    }
                    else
                    {
                        result = result.Substring(0, Math.Abs(len));
                    }
                }
            }

            // Apply Format
            switch (ReadFormat)
            {
                // The FM-based formats reverse the byte order before converting. Example: "0A0B"
                // reversed is "0B0A", so FMto10 gives 2826 while YSto10 gives 2571.
                case RFIDReadFormatent.FM:
                    result = ReverseHexBytes(result);
                    break;
                case RFIDReadFormatent.YSto10:
                    result = HexToDecimal(result);
                    break;
                case RFIDReadFormatent.FMto10:
                    result = HexToDecimal(ReverseHexBytes(result));
                    break;
                case RFIDReadFormatent.YStoASCII:
                    result = HexToAsciiCode(result);
                    break;
                case RFIDReadFormatent.FMtoASCII:
                    result = HexToAsciiCode(ReverseHexBytes(result));
                    break;
                // The case changes apply to the whole string, whether or not it is hex.
                case RFIDReadFormatent.YStoLower:
                    result = result.ToLower();
                    break;
                case RFIDReadFormatent.YStoUpper:
                    result = result.ToUpper();
                    break;
                case RFIDReadFormatent.YStoChar:
                    result = HexToAsciiString(result);
                    break;
                case RFIDReadFormatent.FMtoMOD97:
                    result = CalculateMod97(ReverseHexBytes(result));
                    break;
            }

            return result;
        }

        /// <summary>
        /// Reverses the order of two-character pairs, so "A1B2C3" becomes "C3B2A1". Empty or
        /// odd-length input is returned unchanged because it can't be split into pairs.
        /// </summary>
        private string ReverseHexBytes(string hex)
        {
            if (string.IsNullOrEmpty(hex) || hex.Length % 2 != 0) return hex;
            var sb = new System.Text.StringBuilder();
            for (int i = hex.Length - 2; i >= 0; i -= 2)
            {
                sb.Append(hex.Substring(i, 2));
            }
            return sb.ToString();
        }

        private string HexToDecimal(string hex)
        {
            try
            {
                // The leading "0" makes the hex parse unsigned: "FF" alone would parse as -1, but
                // "0FF" gives 255. BigInteger keeps long tag values from overflowing.
                return System.Numerics.BigInteger.Parse("0" + hex, System.Globalization.NumberStyles.HexNumber).ToString();
            }
            catch
            {
                // Non-hex input falls back to the unchanged text instead of throwing.
                return hex;
            }
        }

        /// <summary>
        /// Produces the same decimal string as HexToDecimal, so YStoASCII gives the same output as
        /// YSto10, and FMtoASCII the same as FMto10.
        /// </summary>
        private string HexToAsciiCode(string hex)
        {
            return HexToDecimal(hex);
        }

        /// <summary>
        /// Turns each hex pair into the character with that code, so "4142" gives "AB". Odd-length
        /// input is returned unchanged, and a pair that isn't hex makes Convert throw, which also
        /// returns the input unchanged.
        /// </summary>
        private string HexToAsciiString(string hex)
        {
            if (string.IsNullOrEmpty(hex) || hex.Length % 2 != 0) return hex;
            try
            {
                var sb = new System.Text.StringBuilder();
                for (int i = 0; i < hex.Length; i += 2)
                {
                    sb.Append((char)Convert.ToUInt32(hex.Substring(i, 2), 16));
                }
                return sb.ToString();
            }
            catch
            {
                return hex;
            }
        }

        private string CalculateMod97(string input)
        {
            try
            {
                // If input is hex, convert to BigInteger decimal first
                string decimalStr = "";
                // Any all-digit string also matches this pattern, so it is read as hex: "12"
                // becomes 18, leaving remainder 18 and check value 80. Example with letters: "FF"
                // is 255, 255 mod 97 is 61, and the check value is 37.
                if (System.Text.RegularExpressions.Regex.IsMatch(input, @"^[0-9A-Fa-f]+$"))
                {
                    decimalStr = System.Numerics.BigInteger.Parse("0" + input, System.Globalization.NumberStyles.HexNumber).ToString();
                }
                else
                {
                    // Text containing characters outside 0-9 and A-F is tried as a decimal number
                    // instead.
                    decimalStr = input;
                }

                var bigInt = System.Numerics.BigInteger.Parse(decimalStr);
                // A hex value is read unsigned (the "0" prefix), so its remainder is 0 to 96 and
                // the check value 02 to 98.
                int mod97 = (int)(bigInt % 97);
                int checkDigit = 98 - mod97;
                // D2 pads to two digits, so a check value of 2 is written as "02".
                return checkDigit.ToString("D2");
            }
            catch
            {
                // A failed decimal parse ends here, and so does empty or null input, since both
                // fail the regex step or the parse.
                return "00";
            }
        }

        public static readonly int DefaultRfidWidth = 20;
        public static readonly int DefaultRfidHeight = 10;
        public static readonly float DefaultRfidMargin = 0.1f;

        /// <summary>
        /// Starts from the base clone, and the cast requires that clone to be an RFIDElement. The
        /// settings are then copied across one by one. A property added to this class needs a line
        /// here, in Serialize and in Deserialize to survive copying and saving.
        /// </summary>
        public override ILabelElement Clone()
        {
            var clone = (RFIDElement)base.Clone();
            clone.Data = Data;
            clone.EncoderType = EncoderType;
            clone.WriteDataType = WriteDataType;
            clone.TextEncoding = TextEncoding;
            clone.Alignment = Alignment;
            clone.IsDoubleWord = IsDoubleWord;
            clone.ReadTag = ReadTag;
            clone.ReadBank = ReadBank;
            clone.ReadLength = ReadLength;
            clone.ReadFormat = ReadFormat;
            clone.SaveToFile = SaveToFile;
            clone.SaveFilePath = SaveFilePath;
            clone.SaveFileFormat = SaveFileFormat;
            clone.SubmitToUrl = SubmitToUrl;
            clone.SubmitUrl = SubmitUrl;
            clone.Timeout = Timeout;
            clone.PrintMarkOnFail = PrintMarkOnFail;
            clone.ErrorOnDuplicate = ErrorOnDuplicate;
            clone.RetryCount = RetryCount;
            clone.WriteBank = WriteBank;
            clone.WriteStartBlock = WriteStartBlock;
            clone.Power = Power;
            clone.UseAccessPasswordForHF = UseAccessPasswordForHF;
            clone.AccessPasswordBlockHF = AccessPasswordBlockHF;
            clone.AccessPasswordKeyHF = AccessPasswordKeyHF;
            clone.EpcAccess = EpcAccess;
            clone.UserAccess = UserAccess;
            clone.AccessReservedAccess = AccessReservedAccess;
            clone.NewAccessPwd = NewAccessPwd;
            clone.NewAccessPwdFromDb = NewAccessPwdFromDb;
            clone.NewAccessPwdField = NewAccessPwdField;
            clone.OldAccessPwd = OldAccessPwd;
            clone.OldAccessPwdFromDb = OldAccessPwdFromDb;
            clone.OldAccessPwdField = OldAccessPwdField;
            clone.UseKillPwd = UseKillPwd;
            clone.KillPwd = KillPwd;
            clone.KillPwdFromDb = KillPwdFromDb;
            clone.KillPwdField = KillPwdField;
            clone.KeyANewPwd = KeyANewPwd;
            clone.KeyBNewPwd = KeyBNewPwd;
            clone.KeyAOldPwd = KeyAOldPwd;
            clone.KeyBOldPwd = KeyBOldPwd;
            return clone;
        }

        /// <summary>
        /// Adds the settings to the base JObject under keys named after the properties. Enums are
        /// written as their names, which is the form Deserialize parses back.
        /// </summary>
        public override JObject Serialize()
        {
            JObject obj = base.Serialize();
            obj["Data"] = Data;
            obj["HexData"] = HexData;
            obj["EncoderType"] = EncoderType;
            obj["WriteDataType"] = WriteDataType.ToString();
            obj["TextEncoding"] = TextEncoding;
            obj["Alignment"] = Alignment.ToString();
            obj["IsDoubleWord"] = IsDoubleWord;
            obj["ReadTag"] = ReadTag;
            obj["ReadBank"] = ReadBank;
            obj["ReadLength"] = ReadLength;
            obj["ReadFormat"] = ReadFormat.ToString();
            obj["SaveToFile"] = SaveToFile;
            obj["SaveFilePath"] = SaveFilePath;
            obj["SaveFileFormat"] = SaveFileFormat;
            obj["SubmitToUrl"] = SubmitToUrl;
            obj["SubmitUrl"] = SubmitUrl;
            obj["Timeout"] = Timeout;
            obj["PrintMarkOnFail"] = PrintMarkOnFail;
            obj["ErrorOnDuplicate"] = ErrorOnDuplicate;
            obj["RetryCount"] = RetryCount;
            obj["WriteBank"] = WriteBank;
            obj["WriteStartBlock"] = WriteStartBlock;
            obj["Power"] = Power;
            obj["UseAccessPasswordForHF"] = UseAccessPasswordForHF;
            obj["AccessPasswordBlockHF"] = AccessPasswordBlockHF;
            obj["AccessPasswordKeyHF"] = AccessPasswordKeyHF;
            obj["EpcAccess"] = EpcAccess.ToString();
            obj["UserAccess"] = UserAccess.ToString();
            obj["AccessReservedAccess"] = AccessReservedAccess.ToString();
            obj["NewAccessPwd"] = NewAccessPwd;
            obj["NewAccessPwdFromDb"] = NewAccessPwdFromDb;
            obj["NewAccessPwdField"] = NewAccessPwdField;
            obj["OldAccessPwd"] = OldAccessPwd;
            obj["OldAccessPwdFromDb"] = OldAccessPwdFromDb;
            obj["OldAccessPwdField"] = OldAccessPwdField;
            obj["UseKillPwd"] = UseKillPwd;
            obj["KillPwd"] = KillPwd;
            obj["KillPwdFromDb"] = KillPwdFromDb;
            obj["KillPwdField"] = KillPwdField;
            obj["KeyANewPwd"] = KeyANewPwd;
            obj["KeyBNewPwd"] = KeyBNewPwd;
            obj["KeyAOldPwd"] = KeyAOldPwd;
            obj["KeyBOldPwd"] = KeyBOldPwd;
            return obj;
        }

        public override bool Deserialize(JObject obj)
        {
            // When the base fails, none of this class's keys are read and false is returned.
            if (!base.Deserialize(obj)) return false;
            // A missing key leaves that setting at its current value, so sparse JSON loads over
            // the constructor defaults.
            Data = obj["Data"]?.ToString() ?? Data;
            HexData = obj["HexData"]?.ToString() ?? HexData;
            EncoderType = obj["EncoderType"]?.ToString() ?? EncoderType;
            // Enum.TryParse fails on a missing or unrecognised name, and the property then stays
            // unchanged instead of an exception being thrown.
            if (Enum.TryParse(obj["WriteDataType"]?.Value<string>(), out RFIDWriteDataTypeent wdt))
                WriteDataType = wdt;
            // Unlike the other keys, a missing TextEncoding resets to "ASCII" instead of keeping
            // its current value.
            TextEncoding = obj["TextEncoding"]?.ToString() ?? "ASCII";
            if (Enum.TryParse(obj["Alignment"]?.Value<string>(), out RFIDAlignmentent ali))
                Alignment = ali;
            IsDoubleWord = obj["IsDoubleWord"]?.ToObject<bool>() ?? IsDoubleWord;
            ReadTag = obj["ReadTag"]?.ToObject<bool>() ?? ReadTag;
            ReadBank = obj["ReadBank"]?.ToString() ?? ReadBank;
            ReadLength = obj["ReadLength"]?.ToObject<int>() ?? ReadLength;
            if (Enum.TryParse(obj["ReadFormat"]?.Value<string>(), out RFIDReadFormatent rff))
                ReadFormat = rff;
            SaveToFile = obj["SaveToFile"]?.ToObject<bool>() ?? SaveToFile;
            SaveFilePath = obj["SaveFilePath"]?.ToString() ?? SaveFilePath;
            SaveFileFormat = obj["SaveFileFormat"]?.ToString() ?? SaveFileFormat;
            SubmitToUrl = obj["SubmitToUrl"]?.ToObject<bool>() ?? SubmitToUrl;
            SubmitUrl = obj["SubmitUrl"]?.ToString() ?? SubmitUrl;
            Timeout = obj["Timeout"]?.ToObject<int>() ?? Timeout;
            PrintMarkOnFail = obj["PrintMarkOnFail"]?.ToObject<bool>() ?? PrintMarkOnFail;
            ErrorOnDuplicate = obj["ErrorOnDuplicate"]?.ToObject<bool>() ?? ErrorOnDuplicate;
            RetryCount = obj["RetryCount"]?.ToObject<int>() ?? RetryCount;
            WriteBank = obj["WriteBank"]?.ToString() ?? WriteBank;
            WriteStartBlock = obj["WriteStartBlock"]?.ToObject<int>() ?? WriteStartBlock;
            Power = obj["Power"]?.ToString() ?? Power;
            UseAccessPasswordForHF = obj["UseAccessPasswordForHF"]?.ToObject<bool>() ?? UseAccessPasswordForHF;
            AccessPasswordBlockHF = obj["AccessPasswordBlockHF"]?.ToObject<int>() ?? AccessPasswordBlockHF;
            AccessPasswordKeyHF = obj["AccessPasswordKeyHF"]?.ToString() ?? AccessPasswordKeyHF;
            if (Enum.TryParse(obj["EpcAccess"]?.Value<string>(), out RFIDAccessent epcA)) EpcAccess = epcA;
            if (Enum.TryParse(obj["UserAccess"]?.Value<string>(), out RFIDAccessent usrA)) UserAccess = usrA;
            if (Enum.TryParse(obj["AccessReservedAccess"]?.Value<string>(), out RFIDAccessent arA)) AccessReservedAccess = arA;
            NewAccessPwd = obj["NewAccessPwd"]?.ToString() ?? NewAccessPwd;
            NewAccessPwdFromDb = obj["NewAccessPwdFromDb"]?.ToObject<bool>() ?? NewAccessPwdFromDb;
            NewAccessPwdField = obj["NewAccessPwdField"]?.ToString() ?? NewAccessPwdField;
            OldAccessPwd = obj["OldAccessPwd"]?.ToString() ?? OldAccessPwd;
            OldAccessPwdFromDb = obj["OldAccessPwdFromDb"]?.ToObject<bool>() ?? OldAccessPwdFromDb;
            OldAccessPwdField = obj["OldAccessPwdField"]?.ToString() ?? OldAccessPwdField;
            UseKillPwd = obj["UseKillPwd"]?.ToObject<bool>() ?? UseKillPwd;
            KillPwd = obj["KillPwd"]?.ToString() ?? KillPwd;
            KillPwdFromDb = obj["KillPwdFromDb"]?.ToObject<bool>() ?? KillPwdFromDb;
            KillPwdField = obj["KillPwdField"]?.ToString() ?? KillPwdField;
            KeyANewPwd = obj["KeyANewPwd"]?.ToString() ?? KeyANewPwd;
            KeyBNewPwd = obj["KeyBNewPwd"]?.ToString() ?? KeyBNewPwd;
            KeyAOldPwd = obj["KeyAOldPwd"]?.ToString() ?? KeyAOldPwd;
            KeyBOldPwd = obj["KeyBOldPwd"]?.ToString() ?? KeyBOldPwd;
            return true;
        }
    }
}
