/*
 * Defines a label element that holds a text string plus its font, color, outline, layout,
 * alignment and circular-path settings, and converts that state to JSON and back. Clone copies the
 * settings onto the instance made by the base clone. Serialize and Deserialize each extend the
 * base JObject handling with one key per setting, so a new setting needs an entry in all three
 * methods to survive copying and saving. GetFormattedText returns the string to display, passing
 * Text through ApplyCharacterTemplate when a character template is switched on. Some properties
 * write through the base SetProperty, while others are plain auto-properties.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace RFIDLabel
{
    public class TextElement : LabelElement
    {
        // テキスト内容
        private string _text = "0123456789";
        /// <summary>
        /// Defaults to the digits 0 through 9. GetFormattedText returns an empty string when this
        /// is null or empty.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }
        // フォント設定
        private FontFamily _fontFamily = new FontFamily("Arial");
        /// <summary>
        /// Only the family name is saved, and Deserialize rebuilds the family from that name with
        /// the FontFamily constructor.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return _fontFamily; }
            set { SetProperty(ref _fontFamily, value); }
        }

        private float _fontSize = 12;
        public float FontSize
        {
            get { return _fontSize; }
            set { SetProperty(ref _fontSize, value); }
        }
        private FontStyle _fontStyle = FontStyle.Regular;
        public FontStyle FontStyle
        {
            get { return _fontStyle; }
            set { SetProperty(ref _fontStyle, value); }
        }
        // 文字色
        private Color _textColor = Color.Black;
        /// <summary>
        /// Saved as a single ARGB int from ToArgb, so the alpha channel is stored along with the
        /// color.
        /// </summary>
        public Color TextColor
        {
            get { return _textColor; }
            set { SetProperty(ref _textColor, value); }
        }
        // 黒背景白文字フラグ
        private bool _isBlackBgWhiteText = false;
        public bool IsBlackBgWhiteText
        {
            get { return _isBlackBgWhiteText; }
            set { SetProperty(ref _isBlackBgWhiteText, value); }
        }
        // 枠線設定
        private bool _hasOutline = false;
        public bool HasOutline
        {
            get { return _hasOutline; }
            set { SetProperty(ref _hasOutline, value); }
        }
        /// <summary>
        /// These outline settings, like the other auto-properties in the class, assign their
        /// backing field directly and do not go through SetProperty.
        /// </summary>
        public int OutlineThickness { get; set; } = 1;
        public DashStyle OutlineStyle { get; set; } = DashStyle.Solid;
        public Color OutlineColor { get; set; } = Color.Gray;
        // 文字テンプレート（「?」で一文字、「%」で残り全て）
        public bool UseCharTemplate { get; set; } = false;
        /// <summary>
        /// Used only when UseCharTemplate is true and this string is non-empty.
        /// ApplyCharacterTemplate shows how '?' and '%' take characters from Text.
        /// </summary>
        public string CharTemplate { get; set; }
        // 文字列形式（単一行/複数行/円形）
        public enum TextType
        {
            SingleLine, // 単一行
            MultiLine,  // 複数行
            Circular    // 円形
        }
        /// <summary>
        /// Saved and loaded by enum member name, as are the other enum settings, so renaming a
        /// member means Enum.Parse can no longer read labels saved under the old name.
        /// </summary>
        public TextType TextFormatType { get; set; } = TextType.SingleLine;
        // 自動フィットモード
        public enum AutoFitModeType
        {
            WordWrap,      // 単語で改行
            AutoHorizontalScale, // 長体
            AutoFontSize   // Auto Font Size
        }
        public AutoFitModeType AutoFitMode { get; set; } = AutoFitModeType.WordWrap;
        // テキスト方向
        public enum TextDirectionType
        {
            Horizontal, // 水平
            Vertical    // 垂直
        }
        public TextDirectionType TextDirection { get; set; } = TextDirectionType.Horizontal;
        // 水平位置
        public enum HorizontalAlignType
        {
            Left,   // 左
            Center, // 中央
            Right   // 右
        }
        public HorizontalAlignType HorizontalAlign { get; set; } = HorizontalAlignType.Left;
        // 垂直位置
        public enum VerticalAlignType
        {
            Top,    // 上
            Middle, // 中央
            Bottom  // 下
        }
        public VerticalAlignType VerticalAlign { get; set; } = VerticalAlignType.Top;
        // 行間
        public enum LineSpacingType
        {
            Single,     // 1.0
            OneAndHalf, // 1.5
            Double,      // 2.0
            TwoAndHalf, // 2.5
            Triple      // 3.0
        }
        /// <summary>
        /// Has no initializer, so a new element starts at Single, which is the enum's zero value.
        /// </summary>
        public LineSpacingType LineSpacing { get; set; }
        // 文字間隔
        public float CharSpacing { get; set; }


        // 円形設定
        private float _circularRadius = 10;
        public float CircularRadius
        {
            get { return _circularRadius; }
            set { SetProperty(ref _circularRadius, value); }
        }
        private float _circularArcAngle = 360;
        public float CircularArcAngle
        {
            get { return _circularArcAngle; }
            set { SetProperty(ref _circularArcAngle, value); }
        }
        private float _circularStartAngle = 0;
        public float CircularStartAngle
        {
            get { return _circularStartAngle; }
            set { SetProperty(ref _circularStartAngle, value); }
        }
        public enum CircularDirectionType
        {
            Clockwise,        // 時計回り
            CounterClockwise  // 反時計回り
        }
        private CircularDirectionType _circularDirection = CircularDirectionType.Clockwise;
        public CircularDirectionType CircularDirection
        {
            get { return _circularDirection; }
            set { SetProperty(ref _circularDirection, value); }
        }
        public enum CircularTextDirectionType
        {
            Outside,  // 外周
            Inside    // 内周
        }
        private CircularTextDirectionType _circularTextDirection = CircularTextDirectionType.Outside;
        public CircularTextDirectionType CircularTextDirection
        {
            get { return _circularTextDirection; }
            set { SetProperty(ref _circularTextDirection, value); }
        }
        // 水平スケール
        private float _horizontalScale = 1.0f;
        /// <summary>
        /// Written to JSON as an invariant-culture string rather than a JSON number, the same as
        /// CharSpacing.
        /// </summary>
        public float HorizontalScale
        {
            get { return _horizontalScale; }
            set { SetProperty(ref _horizontalScale, value); }
        }
        // 自動サイズ
        private bool _autoSize = true;
        /// <summary>
        /// Deserialize falls back to true when the AutoSize key is missing, not to the current
        /// value.
        /// </summary>
        public bool AutoSize
        {
            get { return _autoSize; }
            set { SetProperty(ref _autoSize, value); }
        }
        // Process Ascii
        public bool ProcessAscii { get; set; } = false;
        // 透過背景
        public bool TransparentBg { get; set; } = true;
        // コンテナの幅情報（ピクセル）- 単一行テキストの改行抑止用
        private float _containerWidthPx = 0;
        /// <summary>
        /// Neither cloned nor serialized, so a copy or a reloaded element keeps 0 here until
        /// something sets it again.
        /// </summary>
        public float ContainerWidthPx
        {
            get { return _containerWidthPx; }
            set { SetProperty(ref _containerWidthPx, value); }
        }

        public TextElement()
        {
            // Name comes from the base class, and a new element starts with it set to "Text".
            Name = "Text";
        }
        // テキスト要素のクローン
        public override ILabelElement Clone()
        {
            // The base clone is cast to TextElement, so it must produce an instance of this type.
            // The FontFamily reference is shared with the clone, not copied. ContainerWidthPx is
            // not copied.
            var clone = (TextElement)base.Clone();
            // 基本プロパティ
            clone.Text = Text;

            // フォント設定
            clone.FontFamily = FontFamily;
            clone.FontSize = FontSize;
            clone.FontStyle = FontStyle;
            // 文字色
            clone.TextColor = TextColor;
            clone.IsBlackBgWhiteText = IsBlackBgWhiteText;
            // 枠線設定
            clone.HasOutline = HasOutline;
            clone.OutlineThickness = OutlineThickness;
            clone.OutlineStyle = OutlineStyle;
            clone.OutlineColor = OutlineColor;
            // 文字テンプレート
            clone.UseCharTemplate = UseCharTemplate;
            // CharTemplate is an immutable string, so sharing the same instance with the clone is
            // harmless.
            clone.CharTemplate = CharTemplate;

            // 文字列形式
            clone.TextFormatType = TextFormatType;
            // 自動フィットモード
            clone.AutoFitMode = AutoFitMode;
            // テキスト方向
            clone.TextDirection = TextDirection;
            // 水平位置
            clone.HorizontalAlign = HorizontalAlign;
            // 垂直位置
            clone.VerticalAlign = VerticalAlign;
            // 行間
            clone.LineSpacing = LineSpacing;
            // 文字間隔
            clone.CharSpacing = CharSpacing;
            // 水平スケール
            clone.HorizontalScale = HorizontalScale;
            // 自動サイズ
            clone.AutoSize = AutoSize;
            // 円形設定
            clone.CircularRadius = CircularRadius;
            clone.CircularArcAngle = CircularArcAngle;
            clone.CircularStartAngle = CircularStartAngle;
            clone.CircularDirection = CircularDirection;
            clone.CircularTextDirection = CircularTextDirection;
            // アスキー処理
            clone.ProcessAscii = ProcessAscii;
            // 透過背景
            clone.TransparentBg = TransparentBg;
            // Each assignment above goes through the public setter, so values reach the clone
            // through SetProperty wherever a property uses it.
            return clone;
        }


        // シリアライズ処理（JSON形式で保存できるように拡張）
        public override JObject Serialize()
        {
            // Keys are added to the object returned by the base, so any key here with the same
            // name as a base key overwrites it.
            var obj = base.Serialize();
            // 基本プロパティ
            obj["Text"] = Text;
            obj["FontFamily"] = FontFamily.Name;
            obj["FontSize"] = FontSize;
            // A combined style such as Bold | Italic is written as "Bold, Italic". Enum.Parse
            // accepts that comma-separated form when Deserialize reads it back.
            obj["FontStyle"] = FontStyle.ToString();
            obj["TextColor"] = TextColor.ToArgb();
            obj["IsBlackBgWhiteText"] = IsBlackBgWhiteText;
            // 枠線設定
            obj["HasOutline"] = HasOutline;
            obj["OutlineThickness"] = OutlineThickness;
            obj["OutlineStyle"] = OutlineStyle.ToString();
            obj["OutlineColor"] = OutlineColor.ToArgb();
            // 文字テンプレート
            obj["UseCharTemplate"] = UseCharTemplate;
            // A null CharTemplate is stored as a JSON null. Value<string>() then yields null on
            // load, so the current template is kept.
            obj["CharTemplate"] = CharTemplate;
            // 文字列形式
            obj["TextFormatType"] = TextFormatType.ToString();
            // 自動フィットモード
            obj["AutoFitMode"] = AutoFitMode.ToString();
            // テキスト方向
            obj["TextDirection"] = TextDirection.ToString();
            // 水平位置
            obj["HorizontalAlign"] = HorizontalAlign.ToString();
            // 垂直位置
            obj["VerticalAlign"] = VerticalAlign.ToString();
            // 行間
            obj["LineSpacing"] = LineSpacing.ToString();
            // 文字間隔
            obj["CharSpacing"] = CharSpacing.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // 水平スケール
            obj["HorizontalScale"] = HorizontalScale.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // 自動サイズ
            obj["AutoSize"] = AutoSize;
            // 円形設定
            obj["CircularRadius"] = CircularRadius;
            obj["CircularArcAngle"] = CircularArcAngle;
            obj["CircularStartAngle"] = CircularStartAngle;
            obj["CircularDirection"] = CircularDirection.ToString();
            // 円形文字方向
            obj["CircularTextDirection"] = CircularTextDirection.ToString();
            // アスキー処理
            obj["ProcessAscii"] = ProcessAscii;
            // 透過背景
            obj["TransparentBg"] = TransparentBg;
            return obj;
        }
        public override bool Deserialize(JObject obj)
        {
            // If the base rejects the object, this method returns false and changes none of the
            // settings declared in this class.
            if (!base.Deserialize(obj))
                return false;
            // 基本プロパティ
            Text = obj["Text"]?.Value<string>() ?? Text;
            // Font values are read into locals first and assigned together; a missing key keeps
            // the current value. A family name that does not exist on the machine (the FontFamily
            // constructor throws) keeps the current family, so the label still loads.
            string fontFamily = obj["FontFamily"]?.Value<string>() ?? FontFamily.Name;
            float fontSize = obj["FontSize"]?.Value<float>() ?? FontSize;
            // A name that no FontStyle member matches makes Enum.Parse throw ArgumentException.
            // Nothing here catches it, so Text has already been assigned when the exception
            // propagates.
            FontStyle fontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), obj["FontStyle"]?.Value<string>() ?? FontStyle.ToString());
            try { FontFamily = new FontFamily(fontFamily); }
            catch (ArgumentException) { }
            FontSize = fontSize;
            FontStyle = fontStyle;
            // When the key is missing, the current color goes through ToArgb and FromArgb, which
            // gives back the same ARGB value.
            TextColor = Color.FromArgb(obj["TextColor"]?.Value<int>() ?? TextColor.ToArgb());
            IsBlackBgWhiteText = obj["IsBlackBgWhiteText"]?.Value<bool>() ?? IsBlackBgWhiteText;
            // 枠線設定
            HasOutline = obj["HasOutline"]?.Value<bool>() ?? HasOutline;
            OutlineThickness = obj["OutlineThickness"]?.Value<int>() ?? OutlineThickness;
            OutlineStyle = (DashStyle)Enum.Parse(typeof(DashStyle), obj["OutlineStyle"]?.Value<string>() ?? OutlineStyle.ToString());
            OutlineColor = Color.FromArgb(obj["OutlineColor"]?.Value<int>() ?? OutlineColor.ToArgb());
            // 文字テンプレート
            UseCharTemplate = obj["UseCharTemplate"]?.Value<bool>() ?? UseCharTemplate;
            CharTemplate = obj["CharTemplate"]?.Value<string>() ?? CharTemplate;
            // 文字列形式
            TextFormatType = (TextType)Enum.Parse(typeof(TextType), obj["TextFormatType"]?.Value<string>() ?? TextFormatType.ToString());
            // 自動フィットモード
            AutoFitMode = (AutoFitModeType)Enum.Parse(typeof(AutoFitModeType), obj["AutoFitMode"]?.Value<string>() ?? AutoFitMode.ToString());
            // テキスト方向
            TextDirection = (TextDirectionType)Enum.Parse(typeof(TextDirectionType), obj["TextDirection"]?.Value<string>() ?? TextDirection.ToString());
            // 水平位置
            HorizontalAlign = (HorizontalAlignType)Enum.Parse(typeof(HorizontalAlignType), obj["HorizontalAlign"]?.Value<string>() ?? HorizontalAlign.ToString());
            // 垂直位置
            VerticalAlign = (VerticalAlignType)Enum.Parse(typeof(VerticalAlignType), obj["VerticalAlign"]?.Value<string>() ?? VerticalAlign.ToString());
            // 行間
            LineSpacing = (LineSpacingType)Enum.Parse(typeof(LineSpacingType), obj["LineSpacing"]?.Value<string>() ?? LineSpacing.ToString());
            // 文字間隔
            CharSpacing = obj["CharSpacing"]?.Value<float>() ?? CharSpacing;
            // 水平スケール
            HorizontalScale = obj["HorizontalScale"]?.Value<float>() ?? HorizontalScale;
            // 自動サイズ
            AutoSize = obj["AutoSize"]?.Value<bool>() ?? true;
            // 円形設定
            CircularRadius = obj["CircularRadius"]?.Value<float>() ?? CircularRadius;
            CircularArcAngle = obj["CircularArcAngle"]?.Value<float>() ?? CircularArcAngle;
            CircularStartAngle = obj["CircularStartAngle"]?.Value<float>() ?? CircularStartAngle;
            // 円形方向
            if (obj["CircularDirection"] != null)
                CircularDirection = (CircularDirectionType)Enum.Parse(typeof(CircularDirectionType), obj["CircularDirection"].Value<string>());
            // 円形文字方向
            if (obj["CircularTextDirection"] != null)
                CircularTextDirection = (CircularTextDirectionType)Enum.Parse(typeof(CircularTextDirectionType), obj["CircularTextDirection"].Value<string>());
            // アスキー処理
            ProcessAscii = obj["ProcessAscii"]?.Value<bool>() ?? ProcessAscii;
            // 透過背景
            TransparentBg = obj["TransparentBg"]?.Value<bool>() ?? TransparentBg;
            // The two circular direction keys are checked for presence explicitly instead of with
            // ??, but the effect is the same: an absent key keeps the current value.
            return true;
        }
        // 文字テンプレート適用
        public string GetFormattedText()
        {
            // Null or empty Text returns before any template is considered, so
            // ApplyCharacterTemplate never runs on empty data.
            if (string.IsNullOrEmpty(Text))
            {
                return "";
            }
            // 文字テンプレートが使用されている場合
            if (UseCharTemplate && !string.IsNullOrEmpty(CharTemplate))
            {
                return ApplyCharacterTemplate(Text, CharTemplate);
            }
            // Reached when UseCharTemplate is false or CharTemplate is null or empty, and Text is
            // returned unchanged.
            return Text;
        }
        // 文字テンプレート適用
        private string ApplyCharacterTemplate(string data, string template)
        {
            // An empty template leaves the data unchanged.
            if (string.IsNullOrEmpty(template))
            {
                return data;
            }
            // 特殊なテンプレート置き換えパターンの確認
            if (Regex.IsMatch(template, @"^0\.0+$") || template == "0")
            {
                // 数値形式のテンプレート (0, 0.000 など)
                if (double.TryParse(data, out double numValue))
                {
                    // The regex matches "0." followed by one or more zeros, so "0.00" matches but
                    // "0." and "#.##" do not. For example, data "3.14159" with template "0.00"
                    // gives "3.14". Both parsing and formatting use the current culture. If data
                    // does not parse as a double, execution falls through to the character rules
                    // below. "0.00" has no placeholder, so the result is then "0.00" followed by
                    // the data.
                    return numValue.ToString(template);
                }
            }
            // 単純な文字テンプレート（「?」の数のみ指定）
            StringBuilder result = new StringBuilder();
            int dataIndex = 0;

            // A template with no '?' or '%' acts as a prefix: template "No." with data "42" gives
            // "No.42".
            if (!template.Contains("?") && !template.Contains("%"))
            {
                // テンプレートに置き換え記号がない場合は単純連結
                return template + data;
            }

            // Walks the template once, with dataIndex counting how many data characters have been
            // used. Example: template "AB-??-%" with data "12345" appends A, B and -, then 1 and
            // 2, then -, then "345", giving "AB-12-345".
            foreach (char c in template)
            {
                if (c == '?')
                {
                    // 一文字置き換え
                    if (dataIndex < data.Length)
                    {
                        // When data is shorter than the number of '?' marks, the extra marks add
                        // nothing but literal characters still appear: "??-??" with "123" gives
                        // "12-3".
                        result.Append(data[dataIndex++]);
                    }
                }
                else if (c == '%')
                {
                    // 残りを全て置き換え
                    if (dataIndex < data.Length)
                    {
                        // '%' takes all remaining data, which may be none. The break then ends the
                        // walk, so any template characters after the first '%' are dropped: "%X"
                        // with "ab" gives "ab".
                        result.Append(data.Substring(dataIndex));
                    }
                    dataIndex = data.Length;
                    break;
                }
                else
                {
                    // その他の文字はそのまま追加
                    result.Append(c);
                }
            }
            // When the template has no '%', data beyond what the '?' marks use is dropped: "??"
            // with "12345" gives "12".
            return result.ToString();
        }
    }
}
