/*
 * Edits one GraphicElement in place through a modal dialog. LoadSettings copies its values into
 * the controls, shown in mm with two decimals. btnOK_Click parses them back in order and writes
 * each to the element as it goes, then sets DialogResult to OK, which closes the dialog. A parse
 * error shows a message and keeps the dialog open, and any fields already written stay applied.
 * Lines take a separate path: the shape group is disabled, a position change moves both end
 * points, and the length field rescales the end point.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RFIDLabel.Commands;
using RFIDLabel.Forms;

namespace RFIDLabel.Forms
{
    public class GraphicSettingsDialog : Form
    {
        /// <summary>
        /// The caller's own instance; changes made on OK land on it directly.
        /// </summary>
        public GraphicElement GraphicElement { get; private set; }

        public GraphicSettingsDialog(GraphicElement element)
        {
            InitializeComponent();
            this.GraphicElement = element;
            LoadSettings();
        }

        private void LoadSettings()
        {
            // Position
            txtX.Text = this.GraphicElement.LocationInMm.X.ToString("F2");
            txtY.Text = this.GraphicElement.LocationInMm.Y.ToString("F2");

            // Line
            txtLineWidth.Text = this.GraphicElement.LineWidthInMm.ToString("F2");
            // Combo index i maps to DashStyle value i in both directions (see btnOK_Click), so the
            // five resource items must stay in DashStyle order.
            cmbLineStyle.SelectedIndex = (int)this.GraphicElement.LineStyle;
            pnlColor.BackColor = this.GraphicElement.Color;

            // Graphic
            txtWidth.Text = this.GraphicElement.SizeInMm.Width.ToString("F2");
            txtHeight.Text = this.GraphicElement.SizeInMm.Height.ToString("F2");

            // A Line shape matches no case here, so no shape radio button is checked for lines.
            switch (this.GraphicElement.Shape)
            {
                case GraphicShape.Rectangle: rbRect.Checked = true; break;
                case GraphicShape.RoundedRectangle: rbRoundRect.Checked = true; break;
                case GraphicShape.Ellipse: rbEllipse.Checked = true; break;
                case GraphicShape.Triangle: rbTriangle.Checked = true; break;
                case GraphicShape.Swallowtail: rbSwallowtail.Checked = true; break;
            }

            chkFill.Checked = this.GraphicElement.FillGraphic;
            txtCornerRadius.Text = this.GraphicElement.CornerRadiusInMm.ToString("F2");

            chkLocked.Checked = this.GraphicElement.Locked;

            // Handle Line mode
            if (this.GraphicElement.Shape == GraphicShape.Line)
            {
                // For a line the length box is editable and the shape group is not; other shapes
                // get the reverse.
                grpGraphic.Enabled = false;
                // Calculate length
                float w = this.GraphicElement.LineEnd.X - this.GraphicElement.LineStart.X;
                float h = this.GraphicElement.LineEnd.Y - this.GraphicElement.LineStart.Y;
                // The end points' x and y distance, not the padded box: 30 by 40 gives a length
                // of 50.00.
                double len = Math.Sqrt(Math.Pow(w, 2) + Math.Pow(h, 2));
                txtLength.Text = len.ToString("F2");
            }
            else
            {
                txtLength.Enabled = false;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Position
                float x = float.Parse(txtX.Text);
                float y = float.Parse(txtY.Text);
                if (this.GraphicElement.Shape == GraphicShape.Line)
                {
                    // A line is drawn from its end points, so they move with the position.
                    var d = new SizeF(x - this.GraphicElement.LocationInMm.X, y - this.GraphicElement.LocationInMm.Y);
                    PointF start = this.GraphicElement.LineStart + d, end = this.GraphicElement.LineEnd + d;
                    this.GraphicElement.LineStart = start;
                    this.GraphicElement.LineEnd = end;
                }
                else
                    this.GraphicElement.LocationInMm = new PointF(x, y);

                // Line
                this.GraphicElement.LineWidthInMm = float.Parse(txtLineWidth.Text);
                this.GraphicElement.LineStyle = (System.Drawing.Drawing2D.DashStyle)cmbLineStyle.SelectedIndex;
                this.GraphicElement.Color = pnlColor.BackColor;

                // Graphic
                if (this.GraphicElement.Shape != GraphicShape.Line)
                {
                    float w = float.Parse(txtWidth.Text);
                    float h = float.Parse(txtHeight.Text);
                    this.GraphicElement.SizeInMm = new SizeF(w, h);

                    // If no radio button is checked, the shape is left unchanged.
                    if (rbRect.Checked) this.GraphicElement.Shape = GraphicShape.Rectangle;
                    else if (rbRoundRect.Checked) this.GraphicElement.Shape = GraphicShape.RoundedRectangle;
                    else if (rbEllipse.Checked) this.GraphicElement.Shape = GraphicShape.Ellipse;
                    else if (rbTriangle.Checked) this.GraphicElement.Shape = GraphicShape.Triangle;
                    else if (rbSwallowtail.Checked) this.GraphicElement.Shape = GraphicShape.Swallowtail;

                    this.GraphicElement.FillGraphic = chkFill.Checked;
                    this.GraphicElement.CornerRadiusInMm = float.Parse(txtCornerRadius.Text);
                }
                else
                {
                    // Line length
                    float newLen = float.Parse(txtLength.Text);
                    PointF lineStart = this.GraphicElement.LineStart;
                    float dx = this.GraphicElement.LineEnd.X - lineStart.X;
                    float dy = this.GraphicElement.LineEnd.Y - lineStart.Y;
                    float currLen = (float)Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));

                    if (currLen > 0)
                    {
                        float ratio = newLen / currLen;
                        this.GraphicElement.LineEnd = new PointF(lineStart.X + dx * ratio, lineStart.Y + dy * ratio);
                    }
                    else
                    {
                        // A zero-length line has no direction, so the new end is placed newLen mm
                        // to the right of the start.
                        this.GraphicElement.LineEnd = new PointF(lineStart.X + newLen, lineStart.Y);
                    }
                }

                this.GraphicElement.Locked = chkLocked.Checked;
                // Reached only when every parse succeeded; setting DialogResult on the modal form
                // closes it.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(LocalMsgManager.Instance.Get("GraphicSettings_01") + ex.Message);
            }
        }

        private void pnlColor_Click(object sender, EventArgs e)
        {
            // The panel's BackColor holds the chosen colour until OK copies it to the element, so
            // cancelling this dialog or the form leaves the element's colour unchanged.
            using (ColorDialog dlg = new ColorDialog())
            {
                dlg.Color = pnlColor.BackColor;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    pnlColor.BackColor = dlg.Color;
                }
            }
        }

        private System.ComponentModel.IContainer components = null;
        private GroupBox grpPos;
        private Label lblX;
        private TextBox txtX;
        private Label lblY;
        private TextBox txtY;
        private GroupBox grpLine;
        private Label lblLength;
        private TextBox txtLength;
        private Label lblLineWidth;
        private TextBox txtLineWidth;
        private Label lblLineStyle;
        private ComboBox cmbLineStyle;
        private Label lblColor;
        private Panel pnlColor;
        private GroupBox grpGraphic;
        private Label lblWidth;
        private TextBox txtWidth;
        private Label lblHeight;
        private TextBox txtHeight;
        private RadioButton rbRect;
        private RadioButton rbRoundRect;
        private RadioButton rbEllipse;
        private RadioButton rbTriangle;
        private RadioButton rbSwallowtail;
        private CheckBox chkFill;
        private Label lblCornerRadius;
        private TextBox txtCornerRadius;
        private CheckBox chkLocked;
        private Button btnOK;
        private Button btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnCancel carries DialogResult.Cancel and closes without writing anything. btnOK has
        /// none, so only btnOK_Click decides whether the dialog closes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphicSettingsDialog));
            this.grpPos = new GroupBox();
            this.lblX = new Label();
            this.txtX = new TextBox();
            this.lblY = new Label();
            this.txtY = new TextBox();
            this.grpLine = new GroupBox();
            this.lblLength = new Label();
            this.txtLength = new TextBox();
            this.lblLineWidth = new Label();
            this.txtLineWidth = new TextBox();
            this.lblLineStyle = new Label();
            this.cmbLineStyle = new ComboBox();
            this.lblColor = new Label();
            this.pnlColor = new Panel();
            this.grpGraphic = new GroupBox();
            this.lblWidth = new Label();
            this.txtWidth = new TextBox();
            this.lblHeight = new Label();
            this.txtHeight = new TextBox();
            this.rbRect = new RadioButton();
            this.rbRoundRect = new RadioButton();
            this.rbEllipse = new RadioButton();
            this.rbTriangle = new RadioButton();
            this.rbSwallowtail = new RadioButton();
            this.chkFill = new CheckBox();
            this.lblCornerRadius = new Label();
            this.txtCornerRadius = new TextBox();
            this.chkLocked = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.grpPos.SuspendLayout();
            this.grpLine.SuspendLayout();
            this.grpGraphic.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPos
            // 
            resources.ApplyResources(this.grpPos, "grpPos");
            this.grpPos.Controls.Add(this.lblX);
            this.grpPos.Controls.Add(this.txtX);
            this.grpPos.Controls.Add(this.txtY);
            this.grpPos.Controls.Add(this.lblY);
            this.grpPos.Name = "grpPos";
            this.grpPos.TabStop = false;
            // 
            // lblX
            // 
            resources.ApplyResources(this.lblX, "lblX");
            this.lblX.Name = "lblX";
            // 
            // txtX
            // 
            resources.ApplyResources(this.txtX, "txtX");
            this.txtX.Name = "txtX";
            // 
            // lblY
            // 
            resources.ApplyResources(this.lblY, "lblY");
            this.lblY.Name = "lblY";
            // 
            // txtY
            // 
            resources.ApplyResources(this.txtY, "txtY");
            this.txtY.Name = "txtY";
            // 
            // grpLine
            // 
            resources.ApplyResources(this.grpLine, "grpLine");
            this.grpLine.Controls.Add(this.lblLength);
            this.grpLine.Controls.Add(this.txtLength);
            this.grpLine.Controls.Add(this.lblLineWidth);
            this.grpLine.Controls.Add(this.txtLineWidth);
            this.grpLine.Controls.Add(this.lblLineStyle);
            this.grpLine.Controls.Add(this.cmbLineStyle);
            this.grpLine.Controls.Add(this.lblColor);
            this.grpLine.Controls.Add(this.pnlColor);
            this.grpLine.Name = "grpLine";
            this.grpLine.TabStop = false;
            // 
            // lblLength
            // 
            resources.ApplyResources(this.lblLength, "lblLength");
            this.lblLength.Name = "lblLength";
            // 
            // txtLength
            // 
            resources.ApplyResources(this.txtLength, "txtLength");
            this.txtLength.Name = "txtLength";
            // 
            // lblLineWidth
            // 
            resources.ApplyResources(this.lblLineWidth, "lblLineWidth");
            this.lblLineWidth.Name = "lblLineWidth";
            // 
            // txtLineWidth
            // 
            resources.ApplyResources(this.txtLineWidth, "txtLineWidth");
            this.txtLineWidth.Name = "txtLineWidth";
            // 
            // lblLineStyle
            // 
            resources.ApplyResources(this.lblLineStyle, "lblLineStyle");
            this.lblLineStyle.Name = "lblLineStyle";
            // 
            // cmbLineStyle
            // 
            resources.ApplyResources(this.cmbLineStyle, "cmbLineStyle");
            this.cmbLineStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLineStyle.Items.AddRange(new object[] {
            resources.GetString("cmbLineStyle.Items"),
            resources.GetString("cmbLineStyle.Items1"),
            resources.GetString("cmbLineStyle.Items2"),
            resources.GetString("cmbLineStyle.Items3"),
            resources.GetString("cmbLineStyle.Items4")});
            this.cmbLineStyle.Name = "cmbLineStyle";
            // 
            // lblColor
            // 
            resources.ApplyResources(this.lblColor, "lblColor");
            this.lblColor.Name = "lblColor";
            // 
            // pnlColor
            // 
            resources.ApplyResources(this.pnlColor, "pnlColor");
            this.pnlColor.BorderStyle = BorderStyle.FixedSingle;
            this.pnlColor.Name = "pnlColor";
            this.pnlColor.Click += new EventHandler(this.pnlColor_Click);
            // 
            // grpGraphic
            // 
            resources.ApplyResources(this.grpGraphic, "grpGraphic");
            this.grpGraphic.Controls.Add(this.lblWidth);
            this.grpGraphic.Controls.Add(this.txtWidth);
            this.grpGraphic.Controls.Add(this.lblHeight);
            this.grpGraphic.Controls.Add(this.txtHeight);
            this.grpGraphic.Controls.Add(this.rbRect);
            this.grpGraphic.Controls.Add(this.rbRoundRect);
            this.grpGraphic.Controls.Add(this.rbEllipse);
            this.grpGraphic.Controls.Add(this.rbTriangle);
            this.grpGraphic.Controls.Add(this.rbSwallowtail);
            this.grpGraphic.Controls.Add(this.chkFill);
            this.grpGraphic.Controls.Add(this.lblCornerRadius);
            this.grpGraphic.Controls.Add(this.txtCornerRadius);
            this.grpGraphic.Name = "grpGraphic";
            this.grpGraphic.TabStop = false;
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // txtWidth
            // 
            resources.ApplyResources(this.txtWidth, "txtWidth");
            this.txtWidth.Name = "txtWidth";
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            this.lblHeight.Name = "lblHeight";
            // 
            // txtHeight
            // 
            resources.ApplyResources(this.txtHeight, "txtHeight");
            this.txtHeight.Name = "txtHeight";
            // 
            // rbRect
            // 
            resources.ApplyResources(this.rbRect, "rbRect");
            this.rbRect.Name = "rbRect";
            // 
            // rbRoundRect
            // 
            resources.ApplyResources(this.rbRoundRect, "rbRoundRect");
            this.rbRoundRect.Name = "rbRoundRect";
            // 
            // rbEllipse
            // 
            resources.ApplyResources(this.rbEllipse, "rbEllipse");
            this.rbEllipse.Name = "rbEllipse";
            // 
            // rbTriangle
            // 
            resources.ApplyResources(this.rbTriangle, "rbTriangle");
            this.rbTriangle.Name = "rbTriangle";
            // 
            // rbSwallowtail
            // 
            resources.ApplyResources(this.rbSwallowtail, "rbSwallowtail");
            this.rbSwallowtail.Name = "rbSwallowtail";
            // 
            // chkFill
            // 
            resources.ApplyResources(this.chkFill, "chkFill");
            this.chkFill.Name = "chkFill";
            // 
            // lblCornerRadius
            // 
            resources.ApplyResources(this.lblCornerRadius, "lblCornerRadius");
            this.lblCornerRadius.Name = "lblCornerRadius";
            // 
            // txtCornerRadius
            // 
            resources.ApplyResources(this.txtCornerRadius, "txtCornerRadius");
            this.txtCornerRadius.Name = "txtCornerRadius";
            // 
            // chkLocked
            // 
            resources.ApplyResources(this.chkLocked, "chkLocked");
            this.chkLocked.Name = "chkLocked";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // GraphicSettingsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.grpPos);
            this.Controls.Add(this.grpLine);
            this.Controls.Add(this.grpGraphic);
            this.Controls.Add(this.chkLocked);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GraphicSettingsDialog";
            this.grpPos.ResumeLayout(false);
            this.grpPos.PerformLayout();
            this.grpLine.ResumeLayout(false);
            this.grpLine.PerformLayout();
            this.grpGraphic.ResumeLayout(false);
            this.grpGraphic.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
