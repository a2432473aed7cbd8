/*
 * Builds a label's text from an ordered list of segments, each yielding a constant, a user input,
 * a serial number, a database field or RFID read data. Evaluate joins the segments for one page,
 * and callers supply input and database values through delegates looked up by segment Id and by
 * field name. Serial numbers are not stored per page: each page offsets the stored base value by
 * pageIndex times Step, and AdvanceSerialNumbers moves that base itself. Because these methods
 * change segment values in place, Clone gives independent copies, and Serialize and Deserialize
 * carry the segments through a JSON array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace RFIDLabel
{
    /// <summary>
    /// Value means something different for each Type: the literal text, the default input, the
    /// serial start value, the database field name, or the last stored RFID data.
    /// </summary>
    public class DataSourceSegment
    {
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "";
        public DataSourceType Type { get; set; }
        public string Value { get; set; } = "";
        public int Step { get; set; } = 1;
        public bool IsDecrement { get; set; } = false;

        /// <summary>
        /// MemberwiseClone copies the Id as well, so an input provider finds the clone under the
        /// same Id as the original. The other properties are strings, ints, bools or the enum, so
        /// changing a property on one copy leaves the other unchanged.
        /// </summary>
        public DataSourceSegment Clone()
        {
            return (DataSourceSegment)this.MemberwiseClone();
        }

        /// <summary>
        /// Builds the display line from localized labels, with the name in brackets in front when
        /// Name is set. Serial segments also show Step and a direction word that IsDecrement
        /// selects.
        /// </summary>
        public override string ToString()
        {
            string prefix = string.IsNullOrEmpty(Name) ? "" : $"[{Name}] ";
            switch (Type)
            {
                case DataSourceType.Constant:
                    return prefix + RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_01") + ": " + Value;
                case DataSourceType.InputFirst:
                    return prefix + RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_02") + ": " + Value;
                case DataSourceType.InputEvery:
                    return prefix + RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_03") + ": " + Value;
                case DataSourceType.SerialNumber:
                    return $"{prefix}{RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_04")}: {Value} ({RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_03")}: {Step}{(IsDecrement ? RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_09") : RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_10"))})";
                case DataSourceType.Database:
                    return prefix + RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_11") + ": " + Value;
                case DataSourceType.ReadRFID:
                    return prefix + " " + RFIDLabel.Commands.LocalMsgManager.Instance.Get("DataSourceSettings_12");
                default:
                    return prefix + " unknown";
            }
        }
    }

    public class LabelDataSource
    {
        public List<DataSourceSegment> Segments { get; set; } = new List<DataSourceSegment>();

        public LabelDataSource()
        {
        }

        /// <summary>
        /// Each segment is cloned, so AdvanceSerialNumbers or UpdateReadRfidValue on the copy
        /// leaves this instance's values untouched.
        /// </summary>
        public LabelDataSource Clone()
        {
            var clone = new LabelDataSource();
            foreach (var s in Segments)
            {
                clone.Segments.Add(s.Clone());
            }
            return clone;
        }

        /// <summary>
        /// With no document this returns the 24-character value. With a document, only RFIDElements
        /// whose ReadTag is set count, and the first one's EncoderType chooses the length. When
        /// there is no such element, the READ_RFID_ERROR marker is returned.
        /// </summary>
        public static string GetRfidDefaultValue(LabelDocument document)
        {
            if (document != null)
            {
                var rfidEls = document.Elements.OfType<RFIDElement>().Where(r => r.ReadTag).ToList();
                if (rfidEls.Any())
                {
                    var firstRfid = rfidEls.First();
                    if (!firstRfid.EncoderType.Contains("UHF"))
                    {
                        return "E011223344556677"; // HF 64bit (16 hex chars)
                    }
                    else
                    {
                        return "E20034121122334455667788"; // UHF 96bit (24 hex chars)
                    }
                }
                else
                {
                    return "READ_RFID_ERROR";
                }
            }
            return "E20034121122334455667788"; // UHF Default 96bit
        }

        /// <summary>
        /// Segments are joined in list order, so reordering Segments reorders the label text. A
        /// null or empty list gives an empty string, not null.
        /// </summary>
        public string Evaluate(int pageIndex, Func<string, string> inputProvider = null, Func<string, string> dbFieldProvider = null, LabelDocument document = null, string rfidData = null)
        {
            if (Segments == null || Segments.Count == 0) return "";
            
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (var seg in Segments)
            {
                sb.Append(EvaluateSegment(seg, pageIndex, inputProvider, dbFieldProvider, document, rfidData));
            }
            return sb.ToString();
        }

        public string EvaluateSegment(DataSourceSegment segment, int pageIndex, Func<string, string> inputProvider = null, Func<string, string> dbFieldProvider = null, LabelDocument document = null, string rfidData = null)
        {
            switch (segment.Type)
            {
                case DataSourceType.Constant:
                    return segment.Value;

                case DataSourceType.InputFirst:
                case DataSourceType.InputEvery:
                    // Both input modes resolve the same way here: the provider is asked by segment
                    // Id, and a null answer, or a missing provider, falls back to the segment's
                    // own Value.
                    string inputVal = inputProvider != null ? inputProvider(segment.Id) : null;
                    return inputVal ?? segment.Value;

                case DataSourceType.SerialNumber:
                    // Each page is offset from the stored base, not from the previous page. For
                    // example, Value SN001 with Step 2 on page 3 gives an offset of 6 and returns
                    // SN007. With IsDecrement set, the offset is negated.
                    int offset = pageIndex * segment.Step;
                    if (segment.IsDecrement) offset = -offset;
                    return IncrementString(segment.Value, offset);

                case DataSourceType.Database:
                    // Value is the field name passed to the provider. With no provider, or a null
                    // answer, the fixed digit string is returned instead.
                    string dbVal = dbFieldProvider != null ? dbFieldProvider(segment.Value) : null;
                    return dbVal ?? "0123456789";

                case DataSourceType.ReadRFID:
                    // The first non-empty source wins: the rfidData argument, then the segment's
                    // stored Value (see UpdateReadRfidValue), then GetRfidDefaultValue for the
                    // document.
                    string readData = rfidData;
                    if (string.IsNullOrEmpty(readData))
                    {
                        readData = !string.IsNullOrEmpty(segment.Value) ? segment.Value : GetRfidDefaultValue(document);
                    }

                    // Only the first ReadTag RFIDElement formats the data. Without a document or
                    // such an element, the raw string is returned.
                    if (document != null && !string.IsNullOrEmpty(readData))
                    {
                        var rfidEl = document.Elements.OfType<RFIDElement>().FirstOrDefault(r => r.ReadTag);
                        if (rfidEl != null)
                        {
                            return rfidEl.FormatReadData(readData);
                        }
                    }
                    return readData;

                default:
                    return "";
            }
        }

        // Advance serial numbers by the amount used (Quantity)
        public void AdvanceSerialNumbers(int quantity)
        {
            // Moves each serial segment's stored base by quantity times Step. For example, Value
            // 0010 with Step 1 and quantity 5 becomes 0015, so page 0 of the next Evaluate starts
            // right after pages 0 to 4 of this run, which gave 0010 to 0014.
            if (Segments == null) return;

            foreach (var seg in Segments)
            {
                if (seg.Type == DataSourceType.SerialNumber)
                {
                    int increment = quantity * seg.Step;
                    if (seg.IsDecrement) increment = -increment;
                    seg.Value = IncrementString(seg.Value, increment);
                }
            }
        }

        // Store the last read RFID data in the read-RFID segments
        public void UpdateReadRfidValue(string rfidData)
        {
            // Overwrites the Value of every ReadRFID segment. Null or empty data is ignored, so
            // the previously stored value is kept.
            if (Segments == null || string.IsNullOrEmpty(rfidData)) return;

            foreach (var seg in Segments)
            {
                if (seg.Type == DataSourceType.ReadRFID)
                {
                    seg.Value = rfidData;
                }
            }
        }

        /// <summary>
        /// Only the last run of digits changes, and the text around it stays as it is. For example,
        /// A9B009 plus 1 matches 009, computes 10, pads it to 010 and returns A9B010, while 99 plus
        /// 1 becomes 100. Input with no digits, or with digits too long for a long, comes back
        /// unchanged.
        /// </summary>
        public string IncrementString(string input, int increment)
        {
            if (string.IsNullOrEmpty(input) || increment == 0) return input;

            var matches = System.Text.RegularExpressions.Regex.Matches(input, @"\d+");
            if (matches.Count > 0)
            {
                var lastMatch = matches[matches.Count - 1];
                string numberPart = lastMatch.Value;
                if (long.TryParse(numberPart, out long number))
                {
                    long next = number + increment;
                    string result = next.ToString();
                    // Zero padding is kept only when the original had a leading zero and the
                    // result is non-negative and shorter. For example, 005 minus 10 gives -5 with
                    // no padding.
                    if (numberPart.StartsWith("0") && numberPart.Length > 1 && next >= 0 && result.Length < numberPart.Length)
                    {
                        result = result.PadLeft(numberPart.Length, '0');
                    }
                    return input.Substring(0, lastMatch.Index) + result + input.Substring(lastMatch.Index + lastMatch.Length);
                }
            }
            return input;
        }

        public JArray Serialize()
        {
            JArray arr = new JArray();
            foreach(var seg in Segments)
            {
                JObject jobj = new JObject();
                jobj["Id"] = seg.Id;
                jobj["Name"] = seg.Name;
                jobj["Type"] = seg.Type.ToString();
                jobj["Value"] = seg.Value;
                jobj["Step"] = seg.Step;
                jobj["IsDecrement"] = seg.IsDecrement;
                arr.Add(jobj);
            }
            return arr;
        }

        /// <summary>
        /// Clears the existing segments first, so a null array leaves the list empty. A missing Id
        /// gets a new Guid, a missing Name or Value becomes empty, a missing Step becomes 1 and a
        /// missing IsDecrement becomes false.
        /// </summary>
        public void Deserialize(JArray arr)
        {
            Segments.Clear();
            if (arr == null) return;
            foreach (JObject jobj in arr)
            {
                DataSourceSegment seg = new DataSourceSegment();
                seg.Id = jobj["Id"]?.ToString() ?? Guid.NewGuid().ToString();
                seg.Name = jobj["Name"]?.ToString() ?? "";
                
                string typeStr = jobj["Type"]?.ToString();
                // Counter in any letter case maps to SerialNumber. Other names must match an enum
                // member exactly, because this TryParse overload is case-sensitive, and an
                // unmatched name leaves Type at its default value.
                if (string.Equals(typeStr, "Counter", StringComparison.OrdinalIgnoreCase))
                {
                    seg.Type = DataSourceType.SerialNumber;
                }
                else if (Enum.TryParse<DataSourceType>(typeStr, out DataSourceType sourceType))
                {
                    seg.Type = sourceType;
                }
                
                seg.Value = jobj["Value"]?.ToString() ?? "";
                seg.Step = jobj["Step"] == null ? 1 : jobj["Step"].Value<int>();
                seg.IsDecrement = jobj["IsDecrement"] == null ? false : jobj["IsDecrement"].Value<bool>();
                
                Segments.Add(seg);
            }
        }
    }
}
