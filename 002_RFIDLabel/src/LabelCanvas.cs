/*
 * Displays a label document on a panel and turns mouse, keyboard and context-menu input into edits
 * of that document. Each document element gets a view object, and the document's add, remove and
 * change events keep the view list in step. Painting draws the paper in client pixels, then the
 * views under a translate-and-zoom transform. A press records start states and picks a drag,
 * resize, rubber-band or drawing mode; moves apply live changes, and release turns the net change
 * into commands for the parent form's UndoManager. Dialog edits work on clones and are recorded
 * the same way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RFIDLabel.Commands;
using RFIDLabel.Controls;
using RFIDLabel.Utils;
using System.IO;
using System.Linq;
using RFIDLabel.Forms;
using Newtonsoft.Json.Linq;
using ZXing;

namespace RFIDLabel
{
    /// <summary>
    /// Much of the behaviour depends on Parent being a LabelDocumentForm: undo recording, tool
    /// reset and scrolling all go through that form, and they are skipped when the cast gives null.
    /// Three coordinate spaces meet here. Client pixels are used by mouse events, selectionRect and
    /// PaperPositionCanvas. Unzoomed paper pixels are what views draw and hit-test in. Millimetres
    /// hold element locations and sizes.
    /// </summary>
    public class LabelCanvas : Panel, IDisposable
    {
            // Helper class to store original element state
            private class ElementState
            {
                /// <summary>
                /// Element location and size in millimetres at the moment of the press. MouseUp
                /// compares them with the current values to decide whether a
                /// TransformElementCommand is needed.
                /// </summary>
                public PointF Location { get; set; }
                public SizeF Size { get; set; }
                /// <summary>
                /// Filled only by the GraphicElement constructor. For other elements they keep
                /// their defaults, and MouseUp reads them only for line shapes.
                /// </summary>
                public PointF LineStart { get; set; } // For line elements
                public PointF LineEnd { get; set; }   // For line elements
                /// <summary>
                /// The whole saved state of a text, whose resize also changes its font size, scale
                /// or circle start angle.
                /// </summary>
                public Newtonsoft.Json.Linq.JObject TextState { get; set; }
                
                /// <summary>
                /// Snapshot used for every element except lines; LineStart and LineEnd are left at
                /// their defaults.
                /// </summary>
                public ElementState(PointF location, SizeF size)
                {
                    this.Location = location;
                    this.Size = size;
                }
                
                /// <summary>
                /// Snapshot for line shapes. The endpoints are what the recorded command carries
                /// for a line. Location and size are kept as well, so MouseUp can still detect that
                /// anything moved.
                /// </summary>
                public ElementState(GraphicElement graphic)
                {
                    this.Location = graphic.LocationInMm;
                    this.Size = graphic.SizeInMm;
                    this.LineStart = graphic.LineStart;
                    this.LineEnd = graphic.LineEnd;
                }
            }
        /// <summary>
        /// In this class it is set through LoadDocument, which also wires the document events.
        /// Assigning it directly leaves the views and the event subscriptions tied to the previous
        /// document.
        /// </summary>
        public LabelDocument Document { get; set; }
        /// <summary>
        /// Holds one view per document element, plus the temporary preview while a shape is being
        /// drawn. List order is the painting order in OnPaint and the tie-breaker for equal ZIndex
        /// in ViewsFromTop.
        /// </summary>
        public List<ElementView> ElementViews { get; set; } = new List<ElementView>();
        
        /// <summary>
        /// Starts at 96 and is replaced by the device's horizontal DPI in OnHandleCreated. Every
        /// mm/px conversion in this class uses it, so values computed before the handle exists use
        /// 96.
        /// </summary>
        public float Dpi { get; private set; } = 96;
        public event EventHandler SelectionChanged;
        public event EventHandler<MousePositionEventArgs> MousePositionChanged;

        private float zoom = 1.0f;
        /// <summary>
        /// Scale factor applied on top of the mm-to-px conversion. Changes smaller than 0.001 are
        /// ignored, so repeated AutoScale calls with the same result neither re-centre nor raise
        /// ZoomChanged. A real change re-centres the paper through CenterLabel, which discards any
        /// scroll offset set by SetPaperPositionInCanvas.
        /// </summary>
        public float Zoom
        {
            get => zoom;
            set
            {
                if (Math.Abs(zoom - value) > 0.001f)
                {
                    zoom = value;
                    CenterLabel();
                    ZoomChanged?.Invoke(this, EventArgs.Empty);
                    Invalidate();
                }
            }
        }

        // 纸张相对于画布控件左上角的偏移量
        PointF PaperPositionCanvas { get; set; } = new PointF(0, 0);
        /// <summary>
        /// Millimetres added to both the label width and the label height before AutoScale fits it
        /// into the window. The fitted area is the label plus this amount in each direction, not
        /// per side.
        /// </summary>
        public int AutoScaleMargin = 5;
        private bool autoScale = true; // 是否根据窗口大小自动缩放
        /// <summary>
        /// With 0.95, the label plus its margin takes at most 95% of the window's width or height,
        /// whichever is tighter.
        /// </summary>
        private float autoScaleRatio = 0.95f; // 自动缩放时窗口大小需留出的边距比例
        /// <summary>
        /// A floor in client pixels. AutoScale keeps both zoomed label dimensions at or above these
        /// values, even when the label then no longer fits the window.
        /// </summary>
        private SizeF minimumLabelSize = new SizeF(100, 100); // 最小工作空间尺寸（像素）
        
        public event EventHandler ZoomChanged;
        
        private LabelDocumentForm.ToolType currentTool = LabelDocumentForm.ToolType.Select;
        /// <summary>
        /// The setter looks the cursor up in toolCursors without a fallback. LoadCustomCursors, run
        /// in the constructor, writes an entry for each value of ToolType, so the lookup finds one
        /// for every tool.
        /// </summary>
        public LabelDocumentForm.ToolType CurrentTool
        {
            get => currentTool;
            set
            {
                currentTool = value;
                Cursor = toolCursors[currentTool];
            }
        }

        /// <summary>
        /// One cursor per tool. The text, barcode, QR code and image tools get a 32x32 cursor built
        /// from an icon file when that file exists; every other case gets Cursors.Default.
        /// </summary>
        private Dictionary<LabelDocumentForm.ToolType, Cursor> toolCursors = new Dictionary<LabelDocumentForm.ToolType, Cursor>();
        /// <summary>
        /// The anchor view of the current gesture: the view last pressed on, or the one passed to
        /// SetElementSelection. MouseMove resizes only this view, the drag cursors follow it, and
        /// the Properties menu item edits it. It can differ from the set GetSelectedElements
        /// returns. After a Ctrl-click that unselects it, it still points at the now unselected
        /// view.
        /// </summary>
        private ElementView selectedElement = null;
        /// <summary>
        /// isDragging and isResizing are set in MouseDown only for a selected, unlocked anchor, and
        /// only one of them at a time. MouseUp clears them.
        /// </summary>
        private bool isDragging = false;
        private bool isResizing = false;
        /// <summary>
        /// The handle grabbed at MouseDown. It is passed unchanged to Resize on every move, so the
        /// same edge keeps following the pointer even after the pointer leaves the handle.
        /// </summary>
        private ElementView.ResizeHandleType activeResizeHandle = ElementView.ResizeHandleType.None;
        /// <summary>
        /// Client-pixel position of the press. MouseMove measures dx and dy from here rather than
        /// from the previous event, so moves and resizes always receive the total offset since the
        /// press.
        /// </summary>
        private PointF startPoint = PointF.Empty;
        /// <summary>
        /// Rubber-band rectangle in client pixels. It is normalised so that width and height are
        /// not negative, and OnPaint draws it without the zoom transform.
        /// </summary>
        private RectangleF selectionRect = RectangleF.Empty;
        private bool isDrawingElement = false;        // 是否正在绘制新元素
        /// <summary>
        /// Exists only between MouseDown and MouseUp of a drawing tool. It is not in the document
        /// until MouseUp adds it by command.
        /// </summary>
        private GraphicElement drawingElement = null;  // 正在绘制的元素
        private GraphicElementView drawingView = null; // 正在绘制的视图
        private bool isSelectionRectDragging = false; // 是否正在框选
        
        // 右键菜单相关字段
        private ContextMenuStrip contextMenuStrip;
        /// <summary>
        /// The menu items are kept as fields so ContextMenuStrip_Opening can enable or disable them
        /// each time the menu opens.
        /// </summary>
        private ToolStripMenuItem propertiesMenuItem;
        private ToolStripMenuItem cutMenuItem;
        private ToolStripMenuItem copyMenuItem;
        private ToolStripMenuItem pasteMenuItem;
        private ToolStripMenuItem deleteMenuItem;

        /// <summary>
        /// Guards Dispose(bool) so the canvas's own clean-up runs once; later calls only reach the
        /// base class.
        /// </summary>
        private bool disposed = false;



        // 存储原始状态用于撤销
        private Dictionary<ElementView, ElementState> _originalStates = new Dictionary<ElementView, ElementState>();

        /// <summary>
        /// LoadCustomCursors must run before anything assigns CurrentTool, because the setter reads
        /// toolCursors. The Selectable style lets the Focus call in MouseDown give the canvas
        /// keyboard focus. The Standard click styles make the control raise Click and DoubleClick,
        /// which the tool and edit handlers depend on.
        /// </summary>
        public LabelCanvas()
        {
            // Double buffering draws each frame off-screen first, which matters given the frequent
            // Invalidate calls during drags.
            DoubleBuffered = true;
            this.BackColor = Color.Transparent;
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
            SetStyle(ControlStyles.Selectable, true);
            LoadCustomCursors();
            // Create context menu
            InitializeContextMenu();

            // 绑定鼠标事件处理方法
            Click += LabelCanvas_Click;
            DoubleClick += LabelCanvas_DoubleClick;
            MouseDown += LabelCanvas_MouseDown;
            MouseMove += LabelCanvas_MouseMove;
            MouseUp += LabelCanvas_MouseUp;

            // AutoScale may change Zoom, whose setter already re-centres. The extra CenterLabel
            // covers the cases where the zoom stays the same or auto-scaling is off, so the paper
            // stays centred in the new client size. Both calls dereference Document, so they
            // expect LoadDocument to have run.
            Resize += new EventHandler((sender, e) =>
            {
                AutoScale();
                CenterLabel();
            });
        }

        /// <summary>
        /// Dpi is read from a Graphics for this control once its handle exists; until then Dpi
        /// keeps its default of 96.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // 在控件创建句柄后获取DPI
            using (Graphics g = this.CreateGraphics())
            {
                Dpi = g.DpiX;
            }
        }

        // 加载文档
        public void LoadDocument(LabelDocument document)
        {
            // 解除之前文档的事件绑定
            if (this.Document != null)
            {
                // Unsubscribing first stops the previous document from adding, removing or
                // refreshing views on this canvas after it has been replaced.
                this.Document.ElementAdded -= this.OnDocumentElementAdded;
                this.Document.ElementRemoved -= this.OnDocumentElementRemoved;
                this.Document.ElementChanged -= this.OnDocumentElementChanged;
            }
            // 设置新文档
            this.Document = document;
            // 绑定新文档的事件
            this.Document.ElementAdded += this.OnDocumentElementAdded;
            this.Document.ElementRemoved += this.OnDocumentElementRemoved;
            this.Document.ElementChanged += this.OnDocumentElementChanged;
            // Views for the new document are built from scratch, and the old views are dropped
            // along with their selection. The document must not be null, since the subscriptions
            // above dereference it.
            RebuildAllElementViews();
        }

        // 文档元素添加时的处理
        private void OnDocumentElementAdded(object sender, ElementEventArgs e)
        {
            // Barcodes are widened to fit their text before their view is created, inside a
            // BeginUpdate and EndUpdate(false) pair. This happens only for elements added after
            // loading; RebuildAllElementViews does not do it.
            if (e.Element is BarcodeElement barcode)
            {
                barcode.BeginUpdate();
                using (Graphics g = CreateGraphics())
                {
                    barcode.ExpandSizeToFitFont(g, Dpi);
                }
                barcode.EndUpdate(false);
            }
            // The first matching type decides which view is created, so the order of these checks
            // matters for any element that matches more than one. An element that matches none
            // gets no view and is neither drawn nor hit-tested. RebuildAllElementViews uses the
            // same chain, and the two must be kept alike.
            if (e.Element is TextElement textElement)
            {
                this.ElementViews.Add(new TextView(textElement, CreateGraphics()));
            }
            else if(e.Element is RFIDElement rfidElement)// RFID元素的处理
            {
                this.ElementViews.Add(new RFIDElementView(rfidElement, CreateGraphics()));
            }
            // 条码元素的处理
            else if (e.Element is BarcodeElement barcodeElement)
            {
                this.ElementViews.Add(new BarcodeElementView(barcodeElement, CreateGraphics()));
            }
            else if (e.Element is GraphicElement graphicElement)  // 图形元素处理
            {
                this.ElementViews.Add(new GraphicElementView(graphicElement, CreateGraphics()));
            }
            else if (e.Element is ImageElement imageElementObj)  // 图像元素处理
            {
                this.ElementViews.Add(new ImageElementView(imageElementObj, CreateGraphics()));
            }
            Invalidate();
        }

        // 文档元素移除时的处理
        private void OnDocumentElementRemoved(object sender, ElementEventArgs e)
        {
            // Views are matched to elements by reference. RemoveElementView also clears
            // selectedElement when the removed view was the anchor.
            var view = ElementViews.FirstOrDefault(v => v.Element == e.Element);
            if (view != null)
            {
                RemoveElementView(view);
                Invalidate();
            }
        }

        // 文档元素修改时的处理
        private void OnDocumentElementChanged(object sender, ElementEventArgs e)
        {
            // SelectionChanged is raised only for a selected view, so property panels refresh when
            // a selected element changes by any route. The repaint happens either way.
            var view = ElementViews.FirstOrDefault(v => v.Element == e.Element);
            if (view != null)
            {
                view.OnElementChanged(); // 通知视图更新
                // 如果当前元素被选中，发出SelectionChanged事件通知工具面板更新
                if (view.Selected)
                {
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Called from LoadDocument. Every existing view is discarded first, so the selection does
        /// not survive a reload.
        /// </summary>
        private void RebuildAllElementViews()
        {
            // 清除所有元素视图
            ClearElementViews();
            
            // 为文档中的每个元素创建视图
            foreach (var element in Document.Elements)
            {
                if (element is TextElement textElement)
                {
                    ElementViews.Add(new TextView(textElement, CreateGraphics()));
                }
                else if (element is RFIDElement rfidElement)
                {
                    ElementViews.Add(new RFIDElementView(rfidElement, CreateGraphics()));
                }
                else if (element is BarcodeElement barcodeElement)
                {
                    ElementViews.Add(new BarcodeElementView(barcodeElement, CreateGraphics()));
                }
                else if (element is GraphicElement graphicElement)
                {
                    ElementViews.Add(new GraphicElementView(graphicElement, CreateGraphics()));
                }
                else if (element is ImageElement imageElementObj)
                {
                    ElementViews.Add(new ImageElementView(imageElementObj, CreateGraphics()));
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Painting order: the paper in client pixels, then the views in unzoomed paper pixels
        /// under the transform, then the rubber band back in client pixels. Translating before
        /// scaling keeps PaperPositionCanvas in unscaled client pixels.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            // 绘制空白纸张
            DrawPaper(g);

            // 设置坐标变换
            var oldState = g.Save();

            // 重置坐标系
            g.TranslateTransform(PaperPositionCanvas.X, PaperPositionCanvas.Y);
            // A view point p lands at PaperPositionCanvas plus p times Zoom. With the paper at
            // (100, 50) and Zoom 2, a view point at (10, 10) is drawn at (120, 70).
            g.ScaleTransform(Zoom, Zoom);


            // 绘制所有元素
            foreach (var view in ElementViews)
            {
                // Views are drawn in ElementViews order; ZIndex is not consulted here.
                view.Draw(g);
            }

            // 恢复坐标系, 绘制选中框
            g.Restore(oldState);
            // 在绘制完所有元素后绘制选择矩形
            if (isSelectionRectDragging)
            {
                // The fill uses alpha 30 against 120 for the dashed pen, so the outline stays
                // visible over the tinted area.
                using (Pen pen = new Pen(Color.FromArgb(120, Color.DodgerBlue), 1))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    g.DrawRectangle(pen, selectionRect.X, selectionRect.Y, selectionRect.Width, selectionRect.Height);
                }
                
                // 用半透明蓝色填充矩形区域
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(30, Color.DodgerBlue)))
                {
                    g.FillRectangle(brush, selectionRect);
                }
            }
        }

        /// <summary>
        /// The paper is drawn before the transform, so its size is multiplied by Zoom here and it
        /// is placed at PaperPositionCanvas. Document.Shape picks the outline; a shape not listed
        /// in the switch draws no paper.
        /// </summary>
        private void DrawPaper(Graphics g)
        {
            using (SolidBrush whiteBrush = new SolidBrush(Color.White))
            {
                float width = RFIDLabel.Utils.UnitConverter.MmToPx(Document.WidthInMm, Dpi) * Zoom;
                float height = RFIDLabel.Utils.UnitConverter.MmToPx(Document.HeightInMm, Dpi) * Zoom;

                switch(Document.Shape)
                {
                    case LabelShape.RoundRectangle:
                        // This value is a tenth of the shorter side. It is used as the width and
                        // height of each arc's bounding square, so the visible corner radius is
                        // half of it: a 400 by 200 px paper gets a 20 px square and a 10 px corner
                        // radius.
                        float radius = Math.Min(width, height) / 10;

                        using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
                        {
                            path.AddArc(PaperPositionCanvas.X, PaperPositionCanvas.Y, radius, radius, 180, 90);
                            path.AddArc(PaperPositionCanvas.X + width - radius, PaperPositionCanvas.Y, radius, radius, 270, 90);
                            path.AddArc(PaperPositionCanvas.X + width - radius, PaperPositionCanvas.Y + height - radius, radius, radius, 0, 90);
                            path.AddArc(PaperPositionCanvas.X, PaperPositionCanvas.Y + height - radius, radius, radius, 90, 90);
                            path.CloseFigure();

                            g.FillPath(whiteBrush, path);
                        }

                        break;
                    case LabelShape.Rectangle:  
                        g.FillRectangle(whiteBrush, new RectangleF(PaperPositionCanvas, new SizeF(width, height)));
                        break;
                    case LabelShape.Circle:
                        g.FillEllipse(whiteBrush, new RectangleF(PaperPositionCanvas, new SizeF(width, height)));
                        break;
                }
            }
        }

        /// <summary>
        /// Fits the label plus AutoScaleMargin into autoScaleRatio of the client area. Example: a
        /// 100 × 50 mm label, a 1000 × 600 px window and a converter giving 4 px per mm. Then 950 /
        /// 420 ≈ 2.26 and 570 / 220 ≈ 2.59, so Zoom becomes 2.26 and the paper is about 905 px
        /// wide.
        /// </summary>
        public void AutoScale()
        {
            if (!autoScale)
            {
                return;
            }

            float expectWidth = Width * autoScaleRatio / RFIDLabel.Utils.UnitConverter.MmToPx(Document.WidthInMm + AutoScaleMargin, Dpi);
            float expectHeight = Height * autoScaleRatio / RFIDLabel.Utils.UnitConverter.MmToPx(Document.HeightInMm + AutoScaleMargin, Dpi);
            
            // 选择较小的缩放比例以确保标签能完整显示在窗口内
            float expectZoom = Math.Min(expectWidth, expectHeight);
            
            // 计算缩放后的实际尺寸
            float scaledWidth = RFIDLabel.Utils.UnitConverter.MmToPx(Document.WidthInMm, Dpi) * expectZoom;
            float scaledHeight = RFIDLabel.Utils.UnitConverter.MmToPx(Document.HeightInMm, Dpi) * expectZoom;
            
            // 确保缩放后的尺寸不小于最小工作空间大小
            if (scaledWidth < minimumLabelSize.Width || scaledHeight < minimumLabelSize.Height)
            {
                // 计算最小允许的缩放比例
                float minWidthZoom = minimumLabelSize.Width / RFIDLabel.Utils.UnitConverter.MmToPx(Document.WidthInMm, Dpi);
                // When the fitted label would fall under the floor on either side, the larger of
                // the two minimum zooms is used, so both sides reach it. Same label in a 100 px
                // wide window: 95 / 420 ≈ 0.23 gives 90 px. The minimums are 100 / 400 = 0.25 and
                // 100 / 200 = 0.5, so Zoom becomes 0.5 and the label is 200 px wide, wider than
                // the window.
                float minHeightZoom = minimumLabelSize.Height / RFIDLabel.Utils.UnitConverter.MmToPx(Document.HeightInMm, Dpi);
                
                // 使用两者中较大的缩放比例，确保标签大小不小于最小工作空间
                expectZoom = Math.Max(minWidthZoom, minHeightZoom);
            }
            
            // Assigning through the property re-centres the paper and raises ZoomChanged only when
            // the value moved by more than 0.001.
            Zoom = expectZoom;
            Invalidate();
        }

        /// <summary>
        /// Centres the zoomed paper in the client area and discards any scroll offset. With an 800
        /// px wide canvas and a paper 400 px wide after zoom, the left edge goes to 200. A paper
        /// wider than the canvas gets a negative offset and overflows both sides equally.
        /// </summary>
        public void CenterLabel()
        {
            // 计算标签在画布上的位置，使其居中
            float paperWidth = RFIDLabel.Utils.UnitConverter.MmToPx(Document.WidthInMm, Dpi) * Zoom;
            float paperHeight = RFIDLabel.Utils.UnitConverter.MmToPx(Document.HeightInMm, Dpi) * Zoom;
            
            float leftShift = (Width - paperWidth) / 2;
            float topShift = (Height - paperHeight) / 2;
            
            // 更新纸张位置到居中位置
            PaperPositionCanvas = new PointF(
                leftShift, 
                topShift
            );
            
            // 强制重绘
            Invalidate();
        }

        /// <summary>
        /// Returns the paper's top-left corner in client pixels. Every client-to-paper conversion
        /// in this class subtracts this offset.
        /// </summary>
        public PointF GetPaperPositionInCanvas()
        {
            return PaperPositionCanvas;
        }

        /// <summary>
        /// Places the paper at its centred position shifted by offset, where a positive offset
        /// moves it left or up; ScrollCanvas passes the scroll bar values. Example: a centred left
        /// edge of 200 and an offset.Width of 30 give 170. A later Zoom change re-centres the paper
        /// and drops the offset.
        /// </summary>
        public void SetPaperPositionInCanvas(SizeF offset)
        {
            float paperWidth = RFIDLabel.Utils.UnitConverter.MmToPx(Document.WidthInMm, Dpi) * Zoom;
            float paperHeight = RFIDLabel.Utils.UnitConverter.MmToPx(Document.HeightInMm, Dpi) * Zoom;

            float leftShift = (Width - paperWidth) / 2 - offset.Width;
            float topShift = (Height - paperHeight) / 2 - offset.Height;

            PaperPositionCanvas = new PointF(
                leftShift,
                topShift
            );
            Invalidate();
        }

        /// <summary>
        /// Only TextView instances are disposed here; other views are just removed from the list.
        /// selectedElement is not reset by this method.
        /// </summary>
        public void ClearElementViews()
        {
            foreach (var view in ElementViews)
            {
                if (view is TextView textView)
                {
                    textView.Dispose();
                }
            }
            ElementViews.Clear();
        }

        /// <summary>
        /// Does nothing for null or for a view that is not in the list. When the removed view was
        /// the anchor, the anchor is dropped.
        /// </summary>
        public void RemoveElementView(ElementView view)
        {
            if (view != null && ElementViews.Contains(view))
            {
                if (view is TextView textView)
                {
                    textView.Dispose();
                }
                ElementViews.Remove(view);
                
                if (selectedElement == view)
                {
                    selectedElement = null;
                }
            }
        }

        /// <summary>
        /// Handles the arrow keys only, and reports them as handled even when nothing moved; other
        /// keys return false so the caller can process them. The direction comes from keyData
        /// masked with Keys.KeyCode, while the modifiers are tested on the full keyData.
        /// </summary>
        public bool HandleKey(Keys keyData)
        {
            var selectedElements = GetSelectedElements();
            Keys keyCode = keyData & Keys.KeyCode;

            if (keyCode == Keys.Left || keyCode == Keys.Right || keyCode == Keys.Up || keyCode == Keys.Down)
            {
                // With a selection, the arrows nudge elements in millimetres; without one, they
                // scroll the canvas in pixels.
                if(selectedElements.Count > 0)
                {
                    float dx = 0, dy = 0;
                    // 每次移动0.2毫米
                    float stepMm = 0.2f;
                    if ((keyData & Keys.Control) == Keys.Control)
                    {
                        // 每次移动0.1毫米
                        stepMm = 0.1f;
                    }
                    // Shift is tested after Control, so Ctrl+Shift moves 5 mm. No modifier gives
                    // 0.2 mm, and Control alone gives 0.1 mm.
                    if ((keyData & Keys.Shift) == Keys.Shift)
                    {
                        // 每次移动5毫米
                        stepMm = 5.0f;
                    }

                    switch (keyCode)
                    {
                        case Keys.Left:
                            dx = -stepMm; break;
                        case Keys.Right:
                            dx = stepMm; break;
                        case Keys.Up:
                            dy = -stepMm; break;
                        case Keys.Down:
                            dy = stepMm; break;
                    }
                    MoveSelectedElements(dx, dy);
                }
                else
                {
                    // 没有选中元素则移动画布
                    int pixels = 20;
                    // Canvas scrolling uses 20 px steps, or 5 px with Control; Shift has no effect
                    // here.
                    if ((keyData & Keys.Control) == Keys.Control)
                    {
                        pixels = 5;
                    }
                    switch (keyCode)
                    {
                        case Keys.Left:
                            ScrollCanvas(-pixels, 0); break;
                        case Keys.Right:
                            ScrollCanvas(pixels, 0); break;
                        case Keys.Up:
                            ScrollCanvas(0, -pixels); break;
                        case Keys.Down:
                            ScrollCanvas(0, pixels); break;
                    }
                }
                return true; // 表示按键已处理
            }

            return false;
        }

        /// <summary>
        /// Builds one TransformElementCommand per selected element, keeping its size and offsetting
        /// its location by dx and dy millimetres. No location is set here, so the move reaches the
        /// elements only through the command passed to ExecuteCommand. Several elements go into one
        /// MacroCommand, so a single undo restores all of them. Without a LabelDocumentForm parent
        /// the commands are dropped.
        /// </summary>
        private void MoveSelectedElements(float dx, float dy)
        {
            var selectedElements = GetSelectedElements();
            if (selectedElements.Count == 0)
                return;
            List<ICommand> commands = new List<ICommand>();
            // 对每个选中的元素应用移动
            foreach (var element in selectedElements)
            {
                // 移动元素
                PointF originalLocation = element.Element.LocationInMm;
                PointF newLocation = new PointF(originalLocation.X + dx, originalLocation.Y + dy);
                commands.Add(new TransformElementCommand(
                                    element.Element, 
                                    originalLocation, element.Element.SizeInMm, 
                                    newLocation, element.Element.SizeInMm));
            }
            // 记录移动操作
            LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
            if (documentForm != null)
            {
                if(commands.Count == 1)
                {
                    documentForm.UndoManager.ExecuteCommand(commands[0]);
                }
                else
                {

                    documentForm.UndoManager.ExecuteCommand(new MacroCommand(commands));
                }
                // Notify that selection changed to update properties panel
                SelectionChanged?.Invoke(this, EventArgs.Empty);
                documentForm.labelCanvas.Invalidate();

            }
        }

        /// <summary>
        /// Each axis is clamped to its scroll bar's Minimum and Maximum and written back only when
        /// the value changes. Example: a value of 90, dx 20 and a Maximum of 100 give 100. If
        /// either axis changed, the paper is re-placed and the rulers are repainted.
        /// </summary>
        private void ScrollCanvas(int dx, int dy)
        {
            // 获取滚动条控件
            LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
            if (documentForm != null)
            {
                bool changed = false;
                // 水平滚动
                if (documentForm.hScrollBar != null && dx != 0)
                {
                    int newValue = documentForm.hScrollBar.Value + dx;
                    // 确保值在有效范围内
                    if (newValue < documentForm.hScrollBar.Minimum)
                        newValue = documentForm.hScrollBar.Minimum;
                    if (newValue > documentForm.hScrollBar.Maximum)
                        newValue = documentForm.hScrollBar.Maximum;
                    
                    // 只有当值真的改变时才更新
                    if (documentForm.hScrollBar.Value != newValue)
                    {
                        documentForm.hScrollBar.Value = newValue;
                        changed = true;
                    }
                }
                
                // 垂直滚动
                if (documentForm.vScrollBar != null && dy != 0)
                {
                    int newValue = documentForm.vScrollBar.Value + dy;
                    // 确保值在有效范围内
                    if (newValue < documentForm.vScrollBar.Minimum)
                        newValue = documentForm.vScrollBar.Minimum;
                    if (newValue > documentForm.vScrollBar.Maximum)
                        newValue = documentForm.vScrollBar.Maximum;
                    
                    // 只有当值真的改变时才更新
                    if (documentForm.vScrollBar.Value != newValue)
                    {
                        documentForm.vScrollBar.Value = newValue;
                        changed = true;
                    }
                }
                
                // 确保画布位置同步更新
                if (changed)
                {
                    // Both bar values are passed even when only one axis moved, so the paper
                    // offset matches both bars.
                    documentForm.labelCanvas.SetPaperPositionInCanvas(new Size(documentForm.hScrollBar.Value, documentForm.vScrollBar.Value));
                    
                    // 刷新标尺 - 强制重绘以确保同步
                    if (documentForm.horizontalRuler != null)
                        documentForm.horizontalRuler.Invalidate();
                    if (documentForm.verticalRuler != null)
                        documentForm.verticalRuler.Invalidate();
                }
            }
        }

        /// <summary>
        /// Tools without an icon map to an empty name, which makes Path.Combine return the Icons
        /// folder itself. File.Exists is false for a folder, so those tools fall back to
        /// Cursors.Default, as do tools whose icon file is missing.
        /// </summary>
        private void LoadCustomCursors()
        {
            foreach (LabelDocumentForm.ToolType tool in Enum.GetValues(typeof(LabelDocumentForm.ToolType)))
            {
                string iconFileName = tool switch
                {
                    LabelDocumentForm.ToolType.Text => "text.png",
                    LabelDocumentForm.ToolType.Barcode => "barcode.png",
                    LabelDocumentForm.ToolType.QRCode => "qrcode.png",
                    LabelDocumentForm.ToolType.Image => "image.png",
                    _ => ""
                };

                string iconPath = Path.Combine(Application.StartupPath, "Resources", "Icons", iconFileName);
                if (!File.Exists(iconPath))
                {
                    toolCursors[tool] = Cursors.Default;
                    continue;
                }

                // The icon is redrawn into a 32x32 bitmap with high-quality scaling before
                // GetHicon is called. Both bitmaps are disposed once the handle exists, and the
                // Cursor is built from that handle.
                Bitmap iconBitmap = new Bitmap(iconPath);
                // Create a temporary bitmap with precise 32x32 size for the cursor
                Bitmap cursorBitmap = new Bitmap(32, 32);
                using (Graphics g = Graphics.FromImage(cursorBitmap))
                {
                    // Use high quality interpolation mode for smooth scaling
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    g.DrawImage(iconBitmap, 0, 0, 32, 32);
                }
                
                // Get the icon handle after drawing the properly scaled image
                IntPtr iconHandle = cursorBitmap.GetHicon();
                iconBitmap.Dispose();
                cursorBitmap.Dispose();
                toolCursors[tool] = new Cursor(iconHandle);
            }
        }

        /// <summary>
        /// Single clicks only create elements: text, a barcode or QR code, or an image, depending
        /// on CurrentTool. With any other tool the click does nothing. Each branch places the
        /// element at the pointer, lets a dialog fill it in and, on OK, adds it through an
        /// AddElementCommand. No view is created here; OnDocumentElementAdded does that when the
        /// document raises ElementAdded.
        /// </summary>
        private void LabelCanvas_Click(object sender, EventArgs e)
        {
            if(CurrentTool == LabelDocumentForm.ToolType.Text)
            {
                // 获取鼠标位置
                Point clientPoint = PointToClient(Cursor.Position);

                // 创建新文本元素
                TextElement newTextElement = new TextElement();
                // Click carries no coordinates, so the pointer position is read from
                // Cursor.Position. It becomes millimetres by subtracting the paper offset,
                // dividing by Zoom and calling PxToMm. For example, a click at x 300 with the
                // paper at x 100 and Zoom 2 gives 100 paper pixels before conversion.
                newTextElement.ParentDocument = Document;

                // 设置文本位置
                newTextElement.LocationInMm = new PointF(
                    RFIDLabel.Utils.UnitConverter.PxToMm((clientPoint.X - PaperPositionCanvas.X) / Zoom, Dpi),
                    RFIDLabel.Utils.UnitConverter.PxToMm((clientPoint.Y - PaperPositionCanvas.Y) / Zoom, Dpi)
                );

                // The dialog edits the new element directly. On Cancel the element is not added,
                // and the tool still returns to Select below.
                using (TextInputDialog dialog = new TextInputDialog(newTextElement))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        
                        LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                        if (documentForm != null)
                        {
                            // 使用命令添加元素
                            documentForm.UndoManager.ExecuteCommand(new AddElementCommand(Document, newTextElement));
                        }
                        // 刷新画布
                        Invalidate();
                    }
                     // 文本添加完成后将工具重置为选择工具
                    var parentForm = this.Parent as LabelDocumentForm;
                    // The tool is reset through the parent form whether the dialog was accepted or
                    // cancelled.
                    if (parentForm != null)
                    {
                        parentForm.CurrentTool = LabelDocumentForm.ToolType.Select;
                    }
                }
            }
            else if (CurrentTool == LabelDocumentForm.ToolType.Barcode || CurrentTool == LabelDocumentForm.ToolType.QRCode)
            {
                // 获取鼠标位置
                Point clientPoint = PointToClient(Cursor.Position);
                
                // 创建新条码元素
                BarcodeElement newBarcodeElement = new BarcodeElement();
                // The symbology and size defaults are set before the dialog opens. The dialog
                // therefore starts from a 20 × 20 mm QR code or a 40 × 15 mm Code128Auto barcode,
                // depending on the tool.
                newBarcodeElement.ParentDocument = Document;
                
                // 设置条码位置
                newBarcodeElement.LocationInMm = new PointF(
                    RFIDLabel.Utils.UnitConverter.PxToMm((clientPoint.X - PaperPositionCanvas.X) / Zoom, Dpi),
                    RFIDLabel.Utils.UnitConverter.PxToMm((clientPoint.Y - PaperPositionCanvas.Y) / Zoom, Dpi)
                );
                // 设置默认尺寸和类型
                if (CurrentTool == LabelDocumentForm.ToolType.QRCode)
                {
                    // 创建 QR 码
                    newBarcodeElement.Symbology = RFIDLabel.BarcodeSymbology.QRCode;
                    newBarcodeElement.SizeInMm = new SizeF(20, 20); // 默认 2cm x 2cm
                }
                else
                {
                    // 创建一维条码
                    newBarcodeElement.Symbology = BarcodeSymbology.Code128Auto;
                    newBarcodeElement.SizeInMm = new SizeF(40, 15); // 默认 4cm x 1.5cm
                }
                // 打开属性对话框
                using (BarcodeSettingsDialog dialog = new BarcodeSettingsDialog(newBarcodeElement))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        
                        LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                        if (documentForm != null)
                        {
                            // 使用命令添加元素
                            documentForm.UndoManager.ExecuteCommand(new AddElementCommand(Document, newBarcodeElement));
                        }
                        
                        Invalidate();
                    }
                    // 条码添加完成后将工具重置为选择工具
                    var parentForm = this.Parent as LabelDocumentForm;
                    if (parentForm != null)
                    {
                        parentForm.CurrentTool = LabelDocumentForm.ToolType.Select;
                    }
                }
            }
            else if (CurrentTool == LabelDocumentForm.ToolType.Image)
            {
                // 获取鼠标位置
                Point clientPoint = PointToClient(Cursor.Position);
                
                // 创建图像元素
                ImageElement imageElementObj = new ImageElement();
                // Images get no default size here; the size is whatever ImageElement and its
                // dialog produce.
                imageElementObj.ParentDocument = Document;
                
                // 设置图像位置
                imageElementObj.LocationInMm = new PointF(
                    RFIDLabel.Utils.UnitConverter.PxToMm((clientPoint.X - PaperPositionCanvas.X) / Zoom, Dpi),
                    RFIDLabel.Utils.UnitConverter.PxToMm((clientPoint.Y - PaperPositionCanvas.Y) / Zoom, Dpi)
                );
                
                // 打开图像属性对话框
                using (ImageSettingsDialog dialog = new ImageSettingsDialog(imageElementObj))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                        if (documentForm != null)
                        {
                            // 使用命令添加元素
                            documentForm.UndoManager.ExecuteCommand(new AddElementCommand(Document, imageElementObj));
                        }
                        
                        Invalidate();
                    }
                    // 图像添加完成后将工具重置为选择工具
                    var parentForm = this.Parent as LabelDocumentForm;
                    if (parentForm != null)
                    {
                        parentForm.CurrentTool = LabelDocumentForm.ToolType.Select;
                    }
                }
            }
        }

        /// <summary>
        /// Double-clicking with the Select tool opens the settings dialog for the top-most element
        /// under the pointer, or the label format dialog when nothing is hit. Each element editor
        /// works on a clone that carries the original Id. On OK, the before and after
        /// serializations go into an UpdateElementCommand. Without a LabelDocumentForm parent, the
        /// new state is applied directly and ElementChanged is raised by hand so the view
        /// refreshes.
        /// </summary>
        private void LabelCanvas_DoubleClick(object sender, EventArgs e)
        {
            // 只在选择工具模式下响应双击事件
            if (CurrentTool == LabelDocumentForm.ToolType.Select)
            {
                // 获取鼠标位置
                Point clientPoint = PointToClient(Cursor.Position);
                // hitPoint is in unzoomed paper pixels, the space in which views hit-test.
                PointF hitPoint = new PointF((clientPoint.X - PaperPositionCanvas.X) / Zoom, (clientPoint.Y - PaperPositionCanvas.Y) / Zoom);

                // 查找点击位置是否有元素
                ElementView hitElement = null;
                
                // 按照Z-Order从前往后检查元素（从最高Z-Order到最低）
                var sortedViews = ViewsFromTop();
                    
                // The first hit in top-down order wins, so overlapping elements resolve to the
                // highest ZIndex, and on a tie to the later view in the list.
                for (int i = 0; i < sortedViews.Count; i++)
                {
                    if (sortedViews[i].HitTest(hitPoint))
                    {
                        hitElement = sortedViews[i];
                        break;
                    }
                }

                // 如果点击到了文本元素，打开文本编辑对话框
                if (hitElement is TextView textView)
                {
                    var textElement = textView.Element;

                    // 创建一个新的临时文本元素用于编辑
                    TextElement tempElement = textElement.Clone() as TextElement;
                    // Ensure the temp element has the same ID as the original
                    tempElement.Id = textElement.Id;
                    // Editing a clone leaves the element untouched on Cancel. Copying the Id means
                    // both serialized states carry the same Id.
                    tempElement.ParentDocument = Document;
                    
                    using (TextInputDialog dialog = new TextInputDialog(tempElement))
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // Serialize original and new states
                            var oldState = textElement.Serialize();
                            // The old state is serialized only after OK, so it reflects the
                            // element as it is at that moment. The command receives both full
                            // snapshots.
                            var newState = dialog.TextElement.Serialize();
                            
                            LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                            if (documentForm != null)
                            {
                                documentForm.UndoManager.ExecuteCommand(new UpdateElementCommand(textElement, oldState, newState));
                            }
                            else
                            {
                                // Apply changes directly if no document form
                                textElement.Deserialize(newState);
                                // Without the form no undo entry is made. Raising ElementChanged
                                // lets OnDocumentElementChanged refresh the view and the property
                                // panel.
                                Document.RaiseElementChanged(textElement);
                            }
                            
                            // Refresh canvas
                            Invalidate();
                        }
                    }
                }
                else if (hitElement is RFIDElementView rfidView)
                {
                    // 如果点击到了RFID元素，打开RFID编辑对话框
                    RFIDElement rfidElement = rfidView.Element as RFIDElement;

                    // 创建一个新的临时RFID元素用于编辑
                    RFIDElement tempElement = rfidElement.Clone() as RFIDElement;
                    // Same clone, compare and record pattern as the text branch, using the RFID
                    // settings dialog.
                    tempElement.Id = rfidElement.Id;
                    tempElement.ParentDocument = Document;
                    
                    using (RFIDSettingsDialog dialog = new RFIDSettingsDialog(tempElement))
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            var oldState = rfidElement.Serialize();
                            var newState = dialog.RFIDElement.Serialize();
                            
                            LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                            if (documentForm != null)
                            {
                                documentForm.UndoManager.ExecuteCommand(new UpdateElementCommand(rfidElement, oldState, newState));
                            }
                            else
                            {
                                rfidElement.Deserialize(newState);
                                Document.RaiseElementChanged(rfidElement);
                            }
                            
                            Invalidate();
                        }
                    }
                }
                else if (hitElement is BarcodeElementView barcodeView)
                {
                    // 如果点击到了条码元素，打开条码编辑对话框
                    BarcodeElement barcodeElement = barcodeView.Element as BarcodeElement;

                    // 创建一个新的临时条码元素用于编辑
                    BarcodeElement tempElement = barcodeElement.Clone() as BarcodeElement;
                    tempElement.Id = barcodeElement.Id;
                    tempElement.ParentDocument = Document;
                    
                    // 使用统一的条码设置对话框
                    using (BarcodeSettingsDialog dialog = new BarcodeSettingsDialog(tempElement))
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            var oldState = barcodeElement.Serialize();
                            var newState = dialog.BarcodeElement.Serialize();
                            
                            LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                            if (documentForm != null)
                            {
                                documentForm.UndoManager.ExecuteCommand(new UpdateElementCommand(barcodeElement, oldState, newState));
                            }
                            else
                            {
                                barcodeElement.Deserialize(newState);
                                Document.RaiseElementChanged(barcodeElement);
                            }
                            
                            Invalidate();
                        }
                    }
                }
                else if (hitElement is GraphicElementView graphicView)
                {
                    // 打开图形属性编辑对话框
                    GraphicElement originalGraphic = graphicView.Element as GraphicElement;
                    // Graphic elements, lines included, are edited on a clone through
                    // GraphicSettingsDialog.
                    GraphicElement tempGraphic = originalGraphic.Clone() as GraphicElement;
                    tempGraphic.Id = originalGraphic.Id;
                    tempGraphic.ParentDocument = Document;
                    
                    using (Forms.GraphicSettingsDialog dialog = new Forms.GraphicSettingsDialog(tempGraphic))
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // Serialize and apply changes
                            var oldState = originalGraphic.Serialize();
                            var state = dialog.GraphicElement.Serialize();
                            
                            LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                            if (documentForm != null)
                            {
                                documentForm.UndoManager.ExecuteCommand(new UpdateElementCommand(originalGraphic, oldState, state));
                            }
                            else
                            {
                                originalGraphic.Deserialize(state);
                                Document.RaiseElementChanged(originalGraphic);
                            }
                            Invalidate();
                        }
                    }
                }
                else if (hitElement is ImageElementView imageView)
                {
                    // 打开图像属性编辑对话框
                    ImageElement originalImage = imageView.Element as ImageElement;
                    ImageElement tempImage = originalImage.Clone() as ImageElement;
                    tempImage.Id = originalImage.Id;
                    tempImage.ParentDocument = Document;
                    
                    using (Forms.ImageSettingsDialog dialog = new Forms.ImageSettingsDialog(tempImage))
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // Serialize and apply changes
                            var oldState = originalImage.Serialize();
                            var newState = dialog.ImageElement.Serialize();
                            
                            LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                            if (documentForm != null)
                            {
                                documentForm.UndoManager.ExecuteCommand(new UpdateElementCommand(originalImage, oldState, newState));
                            }
                            else
                            {
                                originalImage.Deserialize(newState);
                                Document.RaiseElementChanged(originalImage);
                            }
                            
                            Invalidate();
                        }
                    }
                }
                else
                {
                    // When nothing is hit, the whole document is cloned and shown in
                    // LabelFormatDialog; on OK the clone is handed to the form's UpdateDocument.
                    // Without a LabelDocumentForm parent, nothing happens.
                    LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                    if (documentForm != null)
                    {
                        // 创建临时标签对象用于编辑
                        LabelDocument tempDocument = Document.Clone() as LabelDocument;
                        
                        // 使用未修改标签的标题打开编辑对话框
                        using (LabelFormatDialog dialog = new LabelFormatDialog(tempDocument, false))
                        {
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                // 应用修改
                                documentForm.UpdateDocument(tempDocument);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a gesture. With the Select tool it updates the selection, snapshots each selected
        /// element for undo and chooses resize, drag or rubber band. With a line or shape tool it
        /// starts a preview element. Other tools do nothing here and are handled by Click.
        /// </summary>
        private void LabelCanvas_MouseDown(object sender, MouseEventArgs e)
        {
            // Get focus for keyboard events
            this.Focus();

            // 获取鼠标位置
            Point clientPoint = e.Location;
            // hitPoint is in unzoomed paper pixels, the space used by HitTest and
            // GetResizeHandleAtPoint.
            PointF hitPoint = new PointF((clientPoint.X - PaperPositionCanvas.X) / Zoom, (clientPoint.Y - PaperPositionCanvas.Y) / Zoom);

            if (CurrentTool == LabelDocumentForm.ToolType.Select)
            {
                // 检查Ctrl键是否按下（用于多选）
                bool isCtrlPressed = (ModifierKeys & Keys.Control) == Keys.Control;

                // 检查是否点击了一个元素

                ElementView newSelectedElement = null;
                
                // 按照Z-Order从前往后检查元素（从最高Z-Order到最低）
                List<ElementView> sortedViews = ViewsFromTop();
                    
                for (int i = 0; i < sortedViews.Count; i++)
                {
                    if (sortedViews[i].HitTest(hitPoint))
                    {
                        newSelectedElement = sortedViews[i];
                        break;
                    }
                }
                // 如果点击到了一个元素
                if (newSelectedElement != null)
                {
                    // startPoint is set only when an element is hit or a rubber band starts; all
                    // later MouseMove deltas are measured from it.
                    startPoint = clientPoint;

                    // Ctrl toggles just this view. A plain click on an unselected view makes it
                    // the only selection. A plain click on a view that is already selected keeps
                    // the group, so several elements can be dragged together.
                    if (isCtrlPressed)
                    {
                        // Ctrl键按下，切换当前元素的选择状态
                        newSelectedElement.Selected = !newSelectedElement.Selected;
                    }
                    else if (!newSelectedElement.Selected)
                    {
                        // 点击未选中的元素时，取消所有其他元素的选择
                        ClearSelectionInternal();
                        newSelectedElement.Selected = true;
                    }
                    
                    // 记录初始状态用于撤销/重做
                    _originalStates.Clear();
                    
                    // 计算开始调整大小
                    var selectedElements = GetSelectedElements();
                    // Every selected view, not only the clicked one, gets StartResizing and a
                    // snapshot: lines keep their endpoints, other elements keep location and size,
                    // and text elements also keep their full serialization. The dictionary is
                    // cleared first, so MouseUp compares only this gesture's elements.
                    foreach (var selected in selectedElements)
                    {
                        selected.StartResizing();
                        // Store the initial state, handling graphic elements with special attention
                        if (selected.Element is GraphicElement graphic && graphic.Shape == GraphicShape.Line)
                        {
                            _originalStates[selected] = new ElementState(graphic);
                        }
                        else
                        {
                            _originalStates[selected] = new ElementState(selected.Element.LocationInMm, selected.Element.SizeInMm);
                        }
                        if (selected.Element is TextElement selectedText)
                            _originalStates[selected].TextState = selectedText.Serialize();
                    }

                    
                    // 如果点击的是调整手柄
                    selectedElement = newSelectedElement;
                    // A view that is unselected after a Ctrl toggle, or that is locked, becomes
                    // the anchor but starts neither a resize nor a drag. MouseMove then only
                    // updates cursors for it.
                    if (newSelectedElement.Selected && !newSelectedElement.Locked)
                    {
                        // Handles take priority: a press on a handle resizes, and a press anywhere
                        // else on the element drags.
                        ElementView.ResizeHandleType handle = newSelectedElement.GetResizeHandleAtPoint(hitPoint,Dpi);
                        if (handle != ElementView.ResizeHandleType.None)
                        {
                            Cursor = newSelectedElement.GetCursorForHandle(handle);
                            isResizing = true;
                            activeResizeHandle = handle;
                        }
                        else
                        {
                            Cursor = Cursors.SizeAll;
                            isDragging = true;
                        }
                        
                    }


                    // 触发SelectionChanged事件确保属性面板会更新
                    SelectionChanged?.Invoke(this, EventArgs.Empty);


                }
                else
                {
                    // 没有点击元素, 如果不是多选则取消选择
                    if (!isCtrlPressed)
                    {
                        // Without Ctrl, a press on empty space clears the selection and raises
                        // SelectionChanged. With Ctrl, the rubber band adds to the existing
                        // selection.
                        ClearSelection();
                    }

                    isSelectionRectDragging = true;
                    startPoint = clientPoint;
                    // The rubber band starts as a zero-size rectangle at the press point, in
                    // client pixels.
                    selectionRect = new RectangleF(clientPoint, SizeF.Empty);
                }

                Invalidate();
            }
            // 处理绘图工具
            else if (CurrentTool == LabelDocumentForm.ToolType.StraightLine || CurrentTool == LabelDocumentForm.ToolType.SlantedLine || 
                     CurrentTool == LabelDocumentForm.ToolType.Graphic)
            {
                // startPoint stays in client pixels here; MouseMove converts it back to
                // millimetres on every move.
                startPoint = clientPoint;
                isDrawingElement = true;
                
                // 创建绘图元素并设置默认属性
                drawingElement = new GraphicElement();
                drawingElement.ParentDocument = Document;
                drawingElement.LocationInMm = new PointF(
                    RFIDLabel.Utils.UnitConverter.PxToMm(hitPoint.X, Dpi),
                    RFIDLabel.Utils.UnitConverter.PxToMm(hitPoint.Y, Dpi)
                );
                // The size is held at 3 mm or more, so MouseUp discards a click without dragging
                // by the pointer's travel (under 0.1 mm).
                drawingElement.SizeInMm = new SizeF(0, 0); // 初始大小为0
                
                // 根据工具类型设置形状
                if (CurrentTool == LabelDocumentForm.ToolType.StraightLine || CurrentTool == LabelDocumentForm.ToolType.SlantedLine)
                {
                    // Both line tools create a Line shape, and IsStraightLine marks the axis-bound
                    // variant. The snapping itself happens in MouseMove.
                    drawingElement.Shape = GraphicShape.Line;
                    drawingElement.IsStraightLine = (CurrentTool == LabelDocumentForm.ToolType.StraightLine);
                }
                else if (CurrentTool == LabelDocumentForm.ToolType.Graphic)
                {
                    // 矩形类图形使用的形状
                    drawingElement.Shape = GraphicShape.Rectangle;
                }
                
                // 创建视图并添加到元素列表
                drawingView = new GraphicElementView(drawingElement, CreateGraphics());
                // The preview view goes straight into ElementViews, not into the document, so it
                // is painted during the drag. MouseUp removes it before the element is added by
                // command.
                ElementViews.Add(drawingView);
            }
        }

        // 内部方法：取消选择但不触发UI更新事件
        private void ClearSelectionInternal()
        {
            // Same effect as ClearSelection, but without SelectionChanged or a repaint. It is used
            // inside MouseDown, which raises its own event afterwards.
            foreach (var view in ElementViews)
            {
                view.Selected = false;
            }
            selectedElement = null;
        }

        /// <summary>
        /// The element views from the top down, as clicks and hovering test them: higher ZIndex
        /// first, and of equal ZIndex the one later in the list.
        /// </summary>
        private List<ElementView> ViewsFromTop()
        {
            // Pairing each view with its list index keeps the tie-break stable. Example: views A,
            // B and C with ZIndex 1, 2 and 1 come out as B, C, A.
            return ElementViews
                .Select((v, i) => new { View = v, Index = i })
                .OrderByDescending(x => x.View.Element.ZIndex)  // 先按Z-Order降序排序
                .ThenByDescending(x => x.Index)                 // 如果Z-Order相同则按集合中的位置排序
                .Select(x => x.View)
                .ToList();
        }

        /// <summary>
        /// Runs on every pointer move, whether a button is pressed or not. It reports the pointer
        /// position in millimetres, then acts on the first matching state. The states are: rubber
        /// band, preview drawing, resize or drag of the anchor, or hover cursor feedback with the
        /// Select tool.
        /// </summary>
        private void LabelCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            // 获取当前鼠标位置
            Point clientPoint = e.Location;
            PointF hitPoint = new PointF((clientPoint.X - PaperPositionCanvas.X) / Zoom, (clientPoint.Y - PaperPositionCanvas.Y) / Zoom);
            
            // 计算鼠标移动距离
            float dx = (clientPoint.X - startPoint.X) / Zoom;
            // dx and dy are paper pixels since the press; a 60 px pointer move at Zoom 2 gives 30.
            // Outside a gesture, startPoint still holds an old press, and these values go unused.
            float dy = (clientPoint.Y - startPoint.Y) / Zoom;

            // 鼠标在纸张上的位置, 单位 mm
            float xInMm = RFIDLabel.Utils.UnitConverter.PxToMm(hitPoint.X, Dpi);
            // Millimetres relative to the paper's top-left corner; positions left of or above the
            // paper are negative.
            float yInMm = RFIDLabel.Utils.UnitConverter.PxToMm(hitPoint.Y, Dpi);

            // 触发鼠标位置改变事件
            MousePositionChanged?.Invoke(this, new MousePositionEventArgs(xInMm, yInMm));

            // 处理选择矩形拖动
            if (isSelectionRectDragging)
            {
                // 计算选择矩形
                float left = Math.Min(startPoint.X, clientPoint.X);
                // Min and Abs normalise the rectangle, so dragging up or left still gives a
                // positive size.
                float top = Math.Min(startPoint.Y, clientPoint.Y);
                float width = Math.Abs(startPoint.X - clientPoint.X);
                float height = Math.Abs(startPoint.Y - clientPoint.Y);
                
                selectionRect = new RectangleF(left, top, width, height);
                Invalidate();
            }
            // 处理元素绘制拖动
            else if (isDrawingElement)
            {
                // 将像素距离转换为毫米
                float dxInMm = RFIDLabel.Utils.UnitConverter.PxToMm(dx, Dpi);
                // For StraightLine the shorter axis is zeroed. On a tie the horizontal part is
                // dropped, so an exact 45° drag becomes vertical.
                float dyInMm = RFIDLabel.Utils.UnitConverter.PxToMm(dy, Dpi);
                
                // 对于直线工具，限制为水平或垂直方向（根据类型 StraightLine 与 SlantedLine）
                if (CurrentTool == LabelDocumentForm.ToolType.StraightLine)
                {
                    // 计算角度，只允许水平或垂直方向
                    if (Math.Abs(dxInMm) > Math.Abs(dyInMm))
                    {
                        // 水平方向
                        dyInMm = 0;
                    }
                    else
                    {
                        // 垂直方向
                        dxInMm = 0;
                    }
                }
                
                // 对于其他元素，根据鼠标位置更新大小和位置
                if (CurrentTool == LabelDocumentForm.ToolType.Graphic)
                {
                    // 对于矩形类的元素，更新尺寸
                    float startXMm = RFIDLabel.Utils.UnitConverter.PxToMm((startPoint.X - PaperPositionCanvas.X) / Zoom, Dpi);
                    // The rectangle is rebuilt from the press point and the total offset on each
                    // move. Example: pressing at 50 mm and dragging 10 mm to the left gives a left
                    // edge of 40 and a width of 10.
                    float startYMm = RFIDLabel.Utils.UnitConverter.PxToMm((startPoint.Y - PaperPositionCanvas.Y) / Zoom, Dpi);
                    
                    // 计算矩形的实际位置和尺寸（需要处理向上和向左拖动的情况）
                    float left = Math.Min(startXMm, startXMm + dxInMm);
                    float top = Math.Min(startYMm, startYMm + dyInMm);
                    float width = Math.Abs(dxInMm);
                    float height = Math.Abs(dyInMm);
                    
                    drawingElement.LocationInMm = new PointF(left, top);
                    drawingElement.SizeInMm = new SizeF(width, height);
                }
                else if (CurrentTool == LabelDocumentForm.ToolType.StraightLine || CurrentTool == LabelDocumentForm.ToolType.SlantedLine)
                {
                    // 对于线条，更新终点
                    float startXMm = RFIDLabel.Utils.UnitConverter.PxToMm((startPoint.X - PaperPositionCanvas.X) / Zoom, Dpi);
                    float startYMm = RFIDLabel.Utils.UnitConverter.PxToMm((startPoint.Y - PaperPositionCanvas.Y) / Zoom, Dpi);
                    
                    // Lines keep their geometry in LineStart and LineEnd; LocationInMm and
                    // SizeInMm are not updated here.
                    drawingElement.LineStart = new PointF(startXMm, startYMm);
                    drawingElement.LineEnd = new PointF(startXMm + dxInMm, startYMm + dyInMm);
                }
                
                Invalidate();
            }
            else if (selectedElement != null && CurrentTool == LabelDocumentForm.ToolType.Select)
            {
                // Resize receives the total offset since the press, together with the handle fixed
                // at MouseDown.
                if (isResizing)
                {
                    // Special handling for circular text start angle handle
                    if (activeResizeHandle == ElementView.ResizeHandleType.CircularStartAngle &&
                        selectedElement.Element is TextElement textElement &&
                        textElement.TextFormatType == TextElement.TextType.Circular)
                    {
                        // Calculate the center of the element
                        PointF center = new PointF(
                            textElement.LocationInMm.X + textElement.SizeInMm.Width / 2, 
                            textElement.LocationInMm.Y + textElement.SizeInMm.Height / 2);
                        
                        // Calculate vector from center to current mouse position in mm
                        PointF mouseMmPos = new PointF(xInMm, yInMm);
                        
                        // Calculate the angle between the mouse position and the center
                        float angleRad = (float)Math.Atan2(
                            mouseMmPos.Y - center.Y, 
                            mouseMmPos.X - center.X);
                        
                        // Convert to degrees and normalize
                        float angleDeg = (float)(angleRad * 180 / Math.PI);
                        // Atan2 on screen axes, where y grows downward, gives 0° to the right of
                        // the centre. Adding 90 makes straight up 0°, and adding 360 before % 360
                        // keeps the result between 0 and 360. Pointer above the centre: -90
                        // becomes 0. To the left: 180 becomes 270. Below: 90 becomes 180. The
                        // centre comes from location and size alone.
                        textElement.CircularStartAngle = (angleDeg + 90 + 360) % 360;
                    }
                    else
                    {
                        // Regular resizing logic for other elements
                        selectedElement.Resize(dx, dy, activeResizeHandle, Dpi);
                    }
                    // Update the properties panel immediately during resize
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                    
                }
                else if (isDragging)
                {
                    // 移动选定的元素
                    var selectedElements = GetSelectedElements();
                    foreach (var view in selectedElements)
                    {
                        // Every selected view moves by the same total offset, not only the anchor.
                        view.Move(dx, dy, Dpi);
                    }

                    // Update the properties panel immediately during move
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                }
                
                // 更新光标样式
                if (selectedElement.HitTest(hitPoint))
                {
                    // Cursor feedback during and after a gesture follows the anchor only. It shows
                    // the handle cursor on a handle, SizeAll over the anchor's body and the
                    // default arrow elsewhere.
                    ElementView.ResizeHandleType handle = selectedElement.GetResizeHandleAtPoint(hitPoint, Dpi);
                    if (handle != ElementView.ResizeHandleType.None)
                    {
                        Cursor = selectedElement.GetCursorForHandle(handle);
                    }
                    else
                    {
                        Cursor = Cursors.SizeAll;
                    }
                }
                else
                {
                    Cursor = Cursors.Default;
                }
                // Repaints on every move while an anchor exists, even when no gesture is active.
                Invalidate();
            }
            else if (CurrentTool == LabelDocumentForm.ToolType.Select)
            {
                // 检查光标是否在任何元素上方
                bool isHoverOverElement = false;
                // Only the top-most view under the pointer decides the cursor. A selected,
                // unlocked view shows the cursor for the handle under the pointer, or for None
                // when the pointer is off its handles. Any other hit view shows Hand.
                ElementView.ResizeHandleType hoverHandle = ElementView.ResizeHandleType.None;
                
                // 按Z-Order从高到低检查每个元素
                List<ElementView> viewElementsDesc = ViewsFromTop();
                for (int i = 0; i < viewElementsDesc.Count; i++)
                {
                    if (viewElementsDesc[i].HitTest(hitPoint))
                    {
                        isHoverOverElement = true;
                        // 如果元素被选中且未锁定，检查是否在调整大小的把手上
                        if (viewElementsDesc[i].Selected && !viewElementsDesc[i].Locked)
                        {
                            hoverHandle = viewElementsDesc[i].GetResizeHandleAtPoint(hitPoint,Dpi);
                            
                            // 设置合适的光标
                            Cursor = viewElementsDesc[i].GetCursorForHandle(hoverHandle);
                            break;
                        }
                        else
                        {
                            // 悬浮在未选中但可选择的元素上，设置为手形光标
                            Cursor = Cursors.Hand;
                            break;
                        }
                    }
                }
                
                // 如果没有悬浮在任何元素上，恢复为默认光标
                if (!isHoverOverElement)
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Finishes whichever gesture MouseMove was serving: rubber-band selection, a drawn
        /// element, or a drag or resize that becomes one undo step.
        /// </summary>
        private void LabelCanvas_MouseUp(object sender, MouseEventArgs e)
        {
            // 处理选择矩形结束
            if (isSelectionRectDragging)
            {
                isSelectionRectDragging = false;
                
                // 完善选择逻辑 - 选择与矩形相交的所有元素
                bool extendSelection = (ModifierKeys & Keys.Control) == Keys.Control;
                
                // 计算选择矩形在文档坐标中的位置
                RectangleF docRect = new RectangleF(
                    (selectionRect.X - PaperPositionCanvas.X) / Zoom,
                    (selectionRect.Y - PaperPositionCanvas.Y) / Zoom,
                    selectionRect.Width / Zoom,
                    selectionRect.Height / Zoom
                );
                
                // 检查每个元素是否相交
                foreach (var view in ElementViews)
                {
                    // 获取元素边界
                    LabelElement element = view.Element;
                    // The code adds LocationInMm to the rotated bounds and converts the result to
                    // pixels, so it matches docRect, which is in unzoomed paper pixels rather than
                    // millimetres. Any overlap selects a view; full containment is not needed.
                    RectangleF elementRect = element.GetRotatedBounds();
                    elementRect.X += element.LocationInMm.X;
                    elementRect.Y += element.LocationInMm.Y;
                    
                    // 将元素边界转换为像素坐标系
                    RectangleF elementRectPx = new RectangleF(
                        RFIDLabel.Utils.UnitConverter.MmToPx(elementRect.X, Dpi),
                        RFIDLabel.Utils.UnitConverter.MmToPx(elementRect.Y, Dpi),
                        RFIDLabel.Utils.UnitConverter.MmToPx(elementRect.Width, Dpi),
                        RFIDLabel.Utils.UnitConverter.MmToPx(elementRect.Height, Dpi)
                    );

                    // 检查是否相交
                    if (docRect.IntersectsWith(elementRectPx))
                    {
                        // Without Ctrl, views outside the band are unselected; with Ctrl they keep
                        // their state. Band selection does not change selectedElement.
                        view.Selected = true;
                    }
                    else if (!extendSelection)
                    {
                        view.Selected = false;
                    }
                }
                
                // 触发选择改变事件
                SelectionChanged?.Invoke(this, EventArgs.Empty);
                Invalidate();
            }
            // 处理元素绘制结束
            else if (isDrawingElement)
            {
                // The preview view is removed first in every case, so a discarded drag leaves
                // nothing behind.
                isDrawingElement = false;
                
                // 删除临时视图
                ElementViews.Remove(drawingView);
                
                // 如果元素大小合理，添加到文档
                if (RFIDLabel.Utils.UnitConverter.PxToMm(Math.Abs(e.X - startPoint.X) / Zoom, Dpi) > 0.1f || RFIDLabel.Utils.UnitConverter.PxToMm(Math.Abs(e.Y - startPoint.Y) / Zoom, Dpi) > 0.1f)
                {
                    // Reached only when the pointer travelled more than 0.1 mm on either axis from
                    // the press, so a click without dragging is dropped. Without a
                    // LabelDocumentForm parent, the drawn element is discarded as well.
                    LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                    if (documentForm != null)
                    {
                        // 使用命令添加元素
                        documentForm.UndoManager.ExecuteCommand(new AddElementCommand(Document, drawingElement));
                    }
                }
                
                drawingElement = null;
                drawingView = null;
                // Then reset to select tool
                
                var parentForm = this.Parent as LabelDocumentForm;
                if (parentForm != null)
                {
                    // The drawing tools are one-shot: the tool returns to Select after each drag,
                    // whether the element was kept or not.
                    parentForm.CurrentTool = LabelDocumentForm.ToolType.Select;
                }
                Invalidate();
            }
            // 处理元素调整/移动结束
            else if (selectedElement != null && CurrentTool == LabelDocumentForm.ToolType.Select)
            {
                // Compares every snapshot taken at MouseDown with the element's current state and
                // records only the differences.
                if (isDragging || isResizing)
                {
                    List<ICommand> commands = new List<ICommand>();
                    bool hasChanged = false;
                    
                    // 对于每个调整过或者移动过的元素，创建命令
                    foreach (var entry in _originalStates)
                    {
                        ElementView view = entry.Key;
                        // Text uses a deep JSON comparison of the full serialization, so changes
                        // such as font size or start angle are recorded even when the box stays
                        // put. Text then skips the location and size check.
                        if (view.Element is TextElement changedText && entry.Value.TextState != null)
                        {
                            var textState = changedText.Serialize();
                            if (!Newtonsoft.Json.Linq.JToken.DeepEquals(entry.Value.TextState, textState))
                            {
                                commands.Add(new UpdateElementCommand(changedText, entry.Value.TextState, textState));
                                hasChanged = true;
                            }
                            continue;
                        }
                        PointF originalLocation = entry.Value.Location;
                        SizeF originalSize = entry.Value.Size;
                        
                        PointF currentLocation = view.Element.LocationInMm;
                        // A line counts as changed only when its location or size differs; its
                        // command then carries the endpoints instead.
                        SizeF currentSize = view.Element.SizeInMm;
                        
                        // 只有当位置或大小有变化时才创建命令
                        if (originalLocation != currentLocation || originalSize != currentSize)
                        {
                            // For line elements, record the line endpoints
                            if (view.Element is GraphicElement graphicElement && 
                                graphicElement.Shape == GraphicShape.Line)
                            {
                                // Create transform command that records line endpoints
                                commands.Add(new TransformElementCommand(
                                    graphicElement, 
                                    entry.Value.LineStart, entry.Value.LineEnd,
                                    graphicElement.LineStart, graphicElement.LineEnd));
                            }
                            else
                            {
                                // Use regular transform command for other elements
                                commands.Add(new TransformElementCommand(
                                    view.Element, 
                                    originalLocation, originalSize, 
                                    currentLocation, currentSize));
                            }
                            
                            hasChanged = true;
                        }
                    }
                    
                    // 如果有改变，添加到撤销/重做栈
                    if (hasChanged)
                    {
                        // The commands reach the undo manager after the elements already hold
                        // their new values. A single command is added as it is; several are
                        // wrapped in a MacroCommand, so one undo reverts the whole group.
                        LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                        if (documentForm != null)
                        {
                            // 如果只有一个命令，直接添加
                            if (commands.Count == 1)
                            {
                                documentForm.UndoManager.ExecuteCommand(commands[0]);
                            }
                            // 否则创建复合命令
                            else
                            {
                                documentForm.UndoManager.ExecuteCommand(new MacroCommand(commands));
                            }
                        }
                    }
                    
                    // 清除原始状态记录
                    _originalStates.Clear();
                }
            }

            // 重置所有状态
            if (selectedElement != null && CurrentTool == LabelDocumentForm.ToolType.Select)
            {
                // The reset runs only while an anchor exists and the Select tool is active.
                // EndResizing is called on every view, not only on those that started.
                isResizing = false;
                isDragging = false;
                activeResizeHandle = ElementView.ResizeHandleType.None;

                // 结束元素调整大小状态
                foreach (var view in ElementViews)
                {
                    view.EndResizing();
                }

                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the menu once. The item labels are looked up by key through LocalMsgManager, and
        /// the enabled states are refreshed on each Opening.
        /// </summary>
        private void InitializeContextMenu()
        {
            // Create context menu
            contextMenuStrip = new ContextMenuStrip();

            // Create menu items with localized text
            cutMenuItem = new ToolStripMenuItem(LocalMsgManager.Instance.Get("SYStem_01"));
            cutMenuItem.Click += CutMenuItem_Click;
            contextMenuStrip.Items.Add(cutMenuItem);

            copyMenuItem = new ToolStripMenuItem(LocalMsgManager.Instance.Get("SYStem_02"));
            copyMenuItem.Click += CopyMenuItem_Click;
            contextMenuStrip.Items.Add(copyMenuItem);

            pasteMenuItem = new ToolStripMenuItem(LocalMsgManager.Instance.Get("SYStem_03"));
            pasteMenuItem.Click += PasteMenuItem_Click;
            contextMenuStrip.Items.Add(pasteMenuItem);

            contextMenuStrip.Items.Add(new ToolStripSeparator());

            deleteMenuItem = new ToolStripMenuItem(LocalMsgManager.Instance.Get("SYStem_04"));
            deleteMenuItem.Click += DeleteMenuItem_Click;
            contextMenuStrip.Items.Add(deleteMenuItem);

            contextMenuStrip.Items.Add(new ToolStripSeparator());

            propertiesMenuItem = new ToolStripMenuItem(LocalMsgManager.Instance.Get("SYStem_05"));
            propertiesMenuItem.Click += PropertiesMenuItem_Click;
            contextMenuStrip.Items.Add(propertiesMenuItem);

            // Update menu item states before showing
            contextMenuStrip.Opening += ContextMenuStrip_Opening;
            
            // Attach context menu to canvas
            this.ContextMenuStrip = contextMenuStrip;
        }

        private void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Enable/disable menu items based on selection and clipboard state
            bool hasSelection = GetSelectedElements().Count > 0;
            
            // Cut, copy and delete need a selection; Paste depends on the form's clipboard check.
            // Properties needs an anchor of one of the five editable view types, so it is disabled
            // when selectedElement is null.
            cutMenuItem.Enabled = hasSelection;
            copyMenuItem.Enabled = hasSelection;
            deleteMenuItem.Enabled = hasSelection;
            pasteMenuItem.Enabled = LabelDocumentForm.HasClipboardContent();
            propertiesMenuItem.Enabled = selectedElement is TextView || 
                                         selectedElement is RFIDElementView || 
                                         selectedElement is BarcodeElementView || 
                                         selectedElement is GraphicElementView || 
                                         selectedElement is ImageElementView;
        }

        /// <summary>
        /// Same clone, compare and record flow as the double-click editors. It acts on
        /// selectedElement rather than on the element under the pointer, and has no label-format
        /// fallback.
        /// </summary>
        private void PropertiesMenuItem_Click(object sender, EventArgs e)
        {
            // Open the properties dialog matching the selected element type
            if (selectedElement is TextView textView)
            {
                TextElement textElement = textView.Element;
                TextElement tempElement = textElement.Clone() as TextElement;
                tempElement.Id = textElement.Id;
                tempElement.ParentDocument = Document;
                
                using (TextInputDialog dialog = new TextInputDialog(tempElement))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        var oldState = textElement.Serialize();
                        var newState = dialog.TextElement.Serialize();
                        
                        LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                        if (documentForm != null)
                        {
                            documentForm.UndoManager.ExecuteCommand(new UpdateElementCommand(textElement, oldState, newState));
                        }
                        else
                        {
                            textElement.Deserialize(newState);
                            Document.RaiseElementChanged(textElement);
                        }
                        
                        Invalidate();
                    }
                }
            }
            else if (selectedElement is RFIDElementView rfidView)
            {
                RFIDElement rfidElement = rfidView.Element as RFIDElement;
                RFIDElement tempElement = rfidElement.Clone() as RFIDElement;
                tempElement.Id = rfidElement.Id;
                tempElement.ParentDocument = Document;
                
                using (RFIDSettingsDialog dialog = new RFIDSettingsDialog(tempElement))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        var oldState = rfidElement.Serialize();
                        var newState = dialog.RFIDElement.Serialize();
                        
                        LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                        if (documentForm != null)
                        {
                            documentForm.UndoManager.ExecuteCommand(new UpdateElementCommand(rfidElement, oldState, newState));
                        }
                        else
                        {
                            rfidElement.Deserialize(newState);
                            Document.RaiseElementChanged(rfidElement);
                        }
                        
                        Invalidate();
                    }
                }
            }
            else if (selectedElement is BarcodeElementView barcodeView)
            {
                BarcodeElement barcodeElement = barcodeView.Element as BarcodeElement;
                BarcodeElement tempElement = barcodeElement.Clone() as BarcodeElement;
                tempElement.Id = barcodeElement.Id;
                tempElement.ParentDocument = Document;
                
                using (BarcodeSettingsDialog dialog = new BarcodeSettingsDialog(tempElement))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        var oldState = barcodeElement.Serialize();
                        var newState = dialog.BarcodeElement.Serialize();
                        
                        LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                        if (documentForm != null)
                        {
                            documentForm.UndoManager.ExecuteCommand(new UpdateElementCommand(barcodeElement, oldState, newState));
                        }
                        else
                        {
                            barcodeElement.Deserialize(newState);
                            Document.RaiseElementChanged(barcodeElement);
                        }
                        
                        Invalidate();
                    }
                }
            }
            else if (selectedElement is GraphicElementView graphicView)
            {
                GraphicElement originalGraphic = graphicView.Element as GraphicElement;
                GraphicElement tempGraphic = originalGraphic.Clone() as GraphicElement;
                tempGraphic.Id = originalGraphic.Id;
                tempGraphic.ParentDocument = Document;
                
                using (Forms.GraphicSettingsDialog dialog = new Forms.GraphicSettingsDialog(tempGraphic))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        var oldState = originalGraphic.Serialize();
                        var newState = dialog.GraphicElement.Serialize();
                        
                        LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                        if (documentForm != null)
                        {
                            documentForm.UndoManager.ExecuteCommand(new UpdateElementCommand(originalGraphic, oldState, newState));
                        }
                        else
                        {
                            originalGraphic.Deserialize(newState);
                            Document.RaiseElementChanged(originalGraphic);
                        }
                        
                        Invalidate();
                    }
                }
            }
            else if (selectedElement is ImageElementView imageView)
            {
                ImageElement originalImage = imageView.Element as ImageElement;
                ImageElement tempImage = originalImage.Clone() as ImageElement;
                tempImage.Id = originalImage.Id;
                tempImage.ParentDocument = Document;
                
                using (Forms.ImageSettingsDialog dialog = new Forms.ImageSettingsDialog(tempImage))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        var oldState = originalImage.Serialize();
                        var newState = dialog.ImageElement.Serialize();
                        
                        LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
                        if (documentForm != null)
                        {
                            documentForm.UndoManager.ExecuteCommand(new UpdateElementCommand(originalImage, oldState, newState));
                        }
                        else
                        {
                            originalImage.Deserialize(newState);
                            Document.RaiseElementChanged(originalImage);
                        }
                        
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// The menu commands delegate to the parent form, then refresh the main window's edit
        /// buttons when the form's MDI parent is a MainForm. Without a LabelDocumentForm parent
        /// they do nothing.
        /// </summary>
        private void CutMenuItem_Click(object sender, EventArgs e)
        {
            LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
            if (documentForm != null)
            {
                documentForm.Cut();
                // Update edit buttons state
                if (documentForm.MdiParent is MainForm mainForm)
                {
                    mainForm.UpdateEditButtonsState();
                }
            }
        }

        private void CopyMenuItem_Click(object sender, EventArgs e)
        {
            LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
            if (documentForm != null)
            {
                documentForm.Copy();
                // Update edit buttons state
                if (documentForm.MdiParent is MainForm mainForm)
                {
                    mainForm.UpdateEditButtonsState();
                }
            }
        }

        private void PasteMenuItem_Click(object sender, EventArgs e)
        {
            LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
            if (documentForm != null)
            {
                documentForm.Paste();
                // Update edit buttons state
                if (documentForm.MdiParent is MainForm mainForm)
                {
                    mainForm.UpdateEditButtonsState();
                }
            }
        }

        private void DeleteMenuItem_Click(object sender, EventArgs e)
        {
            LabelDocumentForm documentForm = this.Parent as LabelDocumentForm;
            if (documentForm != null)
            {
                documentForm.Delete();
                // Update edit buttons state
                if (documentForm.MdiParent is MainForm mainForm)
                {
                    mainForm.UpdateEditButtonsState();
                }
            }
        }

        /// <summary>
        /// Unlike ClearSelectionInternal, this raises SelectionChanged and repaints, even when
        /// nothing was selected.
        /// </summary>
        public void ClearSelection()
        {
            if (selectedElement != null)
            {
                selectedElement.Selected = false;
                selectedElement = null;
            }

            foreach (var view in ElementViews)
            {
                view.Selected = false;
            }

            // 通知选择改变
            SelectionChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        /// <summary>
        /// The result follows ElementViews order, not ZIndex, and is a new list on each call.
        /// </summary>
        public List<ElementView> GetSelectedElements()
        {
            List<ElementView> selected = new List<ElementView>();
            foreach (var view in ElementViews)
            {
                if (view.Selected)
                {
                    selected.Add(view);
                }
            }
            return selected;
        }

        /// <summary>
        /// Selecting makes this view the only selection and the anchor. Unselecting affects only
        /// this view and drops the anchor if it was this one. Null does nothing and raises no
        /// event.
        /// </summary>
        public void SetElementSelection(ElementView element, bool selected)
        {
            if (element != null)
            {
                // Unselect all others if selecting
                if (selected)
                {
                    foreach (var view in ElementViews)
                    {
                        if (view != element)
                        {
                            view.Selected = false;
                        }
                    }
                    selectedElement = element;
                }
                
                element.Selected = selected;
                
                // If unselecting the current selected element, clear selectedElement
                if (!selected && selectedElement == element)
                {
                    selectedElement = null;
                }
                
                // Trigger selection changed event
                SelectionChanged?.Invoke(this, EventArgs.Empty);
                Invalidate();
            }
        }

        /// <summary>
        /// Runs the canvas clean-up once, then the base disposal. SuppressFinalize tells the
        /// garbage collector that no finalizer run is needed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only TextView instances release resources through ClearElementViews. The menu is
        /// disposed and set to null, and the cursor table is emptied rather than disposed entry by
        /// entry.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // 清理视图资源
                    ClearElementViews();

                    if (contextMenuStrip != null)
                    {
                        contextMenuStrip.Dispose();
                        contextMenuStrip = null;
                    }

                    // 清理光标资源
                    toolCursors.Clear();
                }

                disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
