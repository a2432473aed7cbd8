using System;
using System.Collections.Generic;
using System.Drawing;
using Newtonsoft.Json.Linq;

namespace RFIDLabel
{
    /// <summary>
    /// Base of every label element: holds the geometry and flags of ILabelElement, raises
    /// ElementChanged on the parent document when a property changes, and saves those properties
    /// with the element's type name so LabelDocument.Deserialize can recreate it.
    /// </summary>
    public abstract class LabelElement : ILabelElement
    {
        public string Id { get; set; } = Guid.NewGuid().ToString();

        private string _name = "";
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        private PointF _locationInMm;
        public PointF LocationInMm
        {
            get { return _locationInMm; }
            set { SetProperty(ref _locationInMm, value); }
        }

        private SizeF _sizeInMm = new SizeF(20, 10);
        public virtual SizeF SizeInMm
        {
            get { return _sizeInMm; }
            set { SetProperty(ref _sizeInMm, value); }
        }

        private int _rotation;
        public int Rotation
        {
            get { return _rotation; }
            set { SetProperty(ref _rotation, value); }
        }

        private bool _visible = true;
        public bool Visible
        {
            get { return _visible; }
            set { SetProperty(ref _visible, value); }
        }

        private bool _doNotPrint;
        public bool DoNotPrint
        {
            get { return _doNotPrint; }
            set { SetProperty(ref _doNotPrint, value); }
        }

        private int _zIndex;
        public int ZIndex
        {
            get { return _zIndex; }
            set { SetProperty(ref _zIndex, value); }
        }

        private bool _locked;
        public bool Locked
        {
            get { return _locked; }
            set { SetProperty(ref _locked, value); }
        }

        /// <summary>
        /// Whether resizing keeps the width/height ratio.
        /// </summary>
        public virtual bool MaintainAspectRatio { get; set; }

        /// <summary>
        /// Whether the element may not be resized on the canvas.
        /// </summary>
        public bool FixedSize { get; set; }

        public LabelDocument ParentDocument { get; set; }

        private LabelDataSource _dataSource = new LabelDataSource();
        /// <summary>
        /// Never null: setting null gives an empty data source.
        /// </summary>
        public LabelDataSource DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value ?? new LabelDataSource(); }
        }

        /// <summary>
        /// While true, property changes raise no ElementChanged.
        /// </summary>
        protected bool _suppressNotifications;

        private int _updateDepth;

        /// <summary>
        /// Stores the value and, when it differs, tells the parent document; inside
        /// BeginUpdate/EndUpdate the notification waits for EndUpdate(true).
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            if (!_suppressNotifications && _updateDepth == 0)
                ParentDocument?.RaiseElementChanged(this);
            return true;
        }

        public void BeginUpdate()
        {
            _updateDepth++;
        }

        public void EndUpdate(bool notify)
        {
            if (_updateDepth > 0) _updateDepth--;
            if (notify && _updateDepth == 0)
                ParentDocument?.RaiseElementChanged(this);
        }

        /// <summary>
        /// The box of the element rotated about its top-left corner, relative to LocationInMm.
        /// </summary>
        public virtual RectangleF GetRotatedBounds()
        {
            double rad = Rotation * Math.PI / 180.0;
            float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
            float w = SizeInMm.Width, h = SizeInMm.Height;
            float[] xs = { 0, w * cos, w * cos - h * sin, -h * sin };
            float[] ys = { 0, w * sin, w * sin + h * cos, h * cos };
            float minX = Math.Min(Math.Min(xs[0], xs[1]), Math.Min(xs[2], xs[3]));
            float maxX = Math.Max(Math.Max(xs[0], xs[1]), Math.Max(xs[2], xs[3]));
            float minY = Math.Min(Math.Min(ys[0], ys[1]), Math.Min(ys[2], ys[3]));
            float maxY = Math.Max(Math.Max(ys[0], ys[1]), Math.Max(ys[2], ys[3]));
            return new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }

        /// <summary>
        /// A copy of the same type with every field, a new Id and its own copy of the data source.
        /// </summary>
        public virtual ILabelElement Clone()
        {
            var clone = (LabelElement)MemberwiseClone();
            clone.Id = Guid.NewGuid().ToString();
            clone._dataSource = _dataSource.Clone();
            clone._updateDepth = 0;
            return clone;
        }

        public virtual JObject Serialize()
        {
            var obj = new JObject();
            obj["Type"] = GetType().Name;
            obj["Id"] = Id;
            obj["Name"] = Name;
            obj["X"] = LocationInMm.X;
            obj["Y"] = LocationInMm.Y;
            obj["Width"] = SizeInMm.Width;
            obj["Height"] = SizeInMm.Height;
            obj["Rotation"] = Rotation;
            obj["Visible"] = Visible;
            obj["DoNotPrint"] = DoNotPrint;
            obj["ZIndex"] = ZIndex;
            obj["Locked"] = Locked;
            obj["DataSource"] = DataSource.Serialize();
            return obj;
        }

        public virtual bool Deserialize(JObject obj)
        {
            if (obj == null) return false;
            Id = obj["Id"]?.Value<string>() ?? Id;
            Name = obj["Name"]?.Value<string>() ?? Name;
            LocationInMm = new PointF(obj["X"]?.Value<float>() ?? LocationInMm.X, obj["Y"]?.Value<float>() ?? LocationInMm.Y);
            SizeInMm = new SizeF(obj["Width"]?.Value<float>() ?? SizeInMm.Width, obj["Height"]?.Value<float>() ?? SizeInMm.Height);
            Rotation = obj["Rotation"]?.Value<int>() ?? Rotation;
            Visible = obj["Visible"]?.Value<bool>() ?? Visible;
            DoNotPrint = obj["DoNotPrint"]?.Value<bool>() ?? DoNotPrint;
            ZIndex = obj["ZIndex"]?.Value<int>() ?? ZIndex;
            Locked = obj["Locked"]?.Value<bool>() ?? Locked;
            if (obj["DataSource"] is JArray segments)
            {
                var source = new LabelDataSource();
                source.Deserialize(segments);
                DataSource = source;
            }
            return true;
        }
    }
}
