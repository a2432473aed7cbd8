/*
 * Lets the user edit one ImageElement in a modal dialog. The constructor copies the element's
 * values into private fields and controls. Event handlers keep the millimetre size, the percentage
 * boxes and the two previews in step, and OK writes everything back to the element. The source
 * image can be a Base64 string, a file the user picks, a screen region captured by the nested
 * ScreenCaptureForm, or a file named by a database column of the current record. _originalImage
 * holds whichever decoded image is shown, while _tempBase64 keeps the fixed image's bytes.
 * UpdatePreview feeds the current settings through a throwaway ImageElement and shows the
 * processed result.
 */
using RFIDLabel.Commands;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RFIDLabel.Forms
{
    public class ImageSettingsDialog : Form
    {
        /// <summary>
        /// Base64 of the fixed image's bytes. It is replaced by browsing or taking a screenshot,
        /// never by a database-tab load, and it is the only image data OK stores for a fixed image.
        /// </summary>
        private string _tempBase64;
        /// <summary>
        /// Owned by the dialog: every replacement disposes the previous image first. picOriginal
        /// only displays it and does not own it.
        /// </summary>
        private Image _originalImage;
        private Color _selectedColor = Color.Black;

        /// <summary>
        /// The numeric size and position in millimetres. The text boxes are only views of these
        /// values, and OK saves these fields, not the box text.
        /// </summary>
        private float _currentX, _currentY;
        private float _currentWidth, _currentHeight;
        /// <summary>
        /// Set while code writes into a size or percent box, so the TextChanged handlers of the
        /// other boxes return early instead of recalculating back and forth.
        /// </summary>
        private bool _isUpdatingSize = false;
        /// <summary>
        /// Stays true until the constructor finishes, so ValidateDatabaseImage shows no message
        /// while the saved binding is being restored.
        /// </summary>
        private bool _isInitializing = true;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Changed only in btnOK_Click; cancelling leaves the element exactly as it was passed in.
        /// </summary>
        public ImageElement ImageElement { get; private set; }

        public ImageSettingsDialog(ImageElement element)
        {
            InitializeComponent();
            this.ImageElement = element;

            // 初始化数据容器
            _tempBase64 = element.Base64Data;
            _selectedColor = element.ForeColor;

            _currentX = element.LocationInMm.X;
            _currentY = element.LocationInMm.Y;
            _currentWidth = element.SizeInMm.Width;
            _currentHeight = element.SizeInMm.Height;

            // --- 基本参数初始化 ---
            numX.Text = _currentX.ToString("F2");
            numY.Text = _currentY.ToString("F2");
            chkMaintainAspect.Checked = element.MaintainAspectRatio;
            chkFixedSize.Checked = element.FixedSize;
            chkTransparent.Checked = element.IsBackgroundTransparent;
            chkDoNotPrint.Checked = element.DoNotPrint;
            chkLocked.Checked = element.Locked;

            numWidth.Text = _currentWidth.ToString("F2");
            numHeight.Text = _currentHeight.ToString("F2");

            // --- 图像处理参数初始化 ---
            cmbProcessMethod.SelectedIndex = (int)element.ProcessingMethod;
            trackBarThreshold.Value = element.Threshold;
            lblThresholdValue.Text = element.Threshold.ToString();
            pnlColorPreview.BackColor = _selectedColor;

            // 初始显示
            if (!string.IsNullOrEmpty(element.SourcePath))
            {
                txtFileName.Text = element.SourcePath;
                lblFileName2.Text = LocalMsgManager.Instance.Get("ImageSettings_01") + element.SourcePath;
            }

            // Maps degrees to a combo index; any value other than 0, 90, 180 or 270 shows index 0.
            switch (element.Rotation)
            {
                case 0: cmbRotation.SelectedIndex = 0; break;
                case 90: cmbRotation.SelectedIndex = 1; break;
                case 180: cmbRotation.SelectedIndex = 2; break;
                case 270: cmbRotation.SelectedIndex = 3; break;
                default: cmbRotation.SelectedIndex = 0; break;
            }


            // The order matters: the image must be decoded first, because the percentages use its
            // pixel size as their 100 % base and the preview needs it.
            LoadInitialImage();
            UpdatePercentages();
            UpdateThresholdVisibility();
            UpdatePreview();


            // --- 绑定事件 ---
            numX.TextChanged += (s, e) => { if (!_isUpdatingSize) _currentX = GetValue(numX); };
            numY.TextChanged += (s, e) => { if (!_isUpdatingSize) _currentY = GetValue(numY); };

            // The size handlers are attached only after the initial texts are written, so opening
            // the dialog does not recalculate the saved size.
            numWidth.TextChanged += numWidth_TextChanged;
            numHeight.TextChanged += numHeight_TextChanged;
            numWidthPercent.TextChanged += numWidthPercent_TextChanged;
            numHeightPercent.TextChanged += numHeightPercent_TextChanged;

            // 确保数字输入框只能输入数字
            numX.KeyPress += NumericTextBox_KeyPress;
            numY.KeyPress += NumericTextBox_KeyPress;
            numWidth.KeyPress += NumericTextBox_KeyPress;
            numHeight.KeyPress += NumericTextBox_KeyPress;
            numWidthPercent.KeyPress += NumericTextBox_KeyPress;
            numHeightPercent.KeyPress += NumericTextBox_KeyPress;

            chkMaintainAspect.CheckedChanged += chkMaintainAspect_CheckedChanged;
            chkTransparent.CheckedChanged += (s, e) => UpdatePreview();

            // Runs while _isInitializing is still true, so restoring the database field can reload
            // the preview without showing the missing-file message.
            InitializeDatabaseControls();
            _isInitializing = false;

        }

        // 绑定数据库控件事件
        private void InitializeDatabaseControls()
        {
            // With no parent document, the field list stays empty and a saved database binding is
            // not shown.
            var doc = this.ImageElement.ParentDocument;
            if (doc != null)
            {
                // 填充数据库列名
                cmbDbField.Items.Clear();
                foreach (var col in doc.DatabaseColumns)
                {
                    // Skips the document's own IsSelected column, so only real data columns can be
                    // bound.
                    if (col != "IsSelected") // 排除系统列
                        cmbDbField.Items.Add(col);
                }

                // 如果已有绑定数据，回显
                if (this.ImageElement.IsDatabaseLinked)
                {
                    // The tab is switched before the field is selected. That way the field combo's
                    // SelectedIndexChanged reaches UpdatePreview with index 1 and loads the
                    // record's file. The tab's own SelectedIndexChanged handler is not attached
                    // yet, so it does not fire here.
                    tabControlSource.SelectedIndex = 1; // 切换到数据库标签
                    cmbDbField.SelectedItem = this.ImageElement.DatabaseField;
                    txtImageDir.Text = this.ImageElement.ImageBaseDirectory;
                }
            }

            // 事件绑定
            // The database tab loads its own file into _originalImage or drops it, so the other
            // tabs decode the fixed image again.
            tabControlSource.SelectedIndexChanged += (s, e) =>
            {
                if (tabControlSource.SelectedIndex != 1)
                {
                    LoadInitialImage();
                    UpdatePercentages();
                }
                // Runs for every tab. On the database tab it is what loads the current record's
                // file.
                UpdatePreview();
            };

            // 文本框用 Leave 校验
            txtImageDir.Leave += (s, e) => ValidateDatabaseImage();
        }

        private void btnBrowseDir_Click(object sender, EventArgs e)
        {
            // Shows the preview first, then checks that the current record's file exists in the
            // chosen folder.
            using (var fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    txtImageDir.Text = fbd.SelectedPath;
                    UpdatePreview();
                    ValidateDatabaseImage();
                }
            }
        }

        // 下拉框改变
        private void cmbDbField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new column means a new file name for the current record, so the preview is rebuilt
            // and the file is checked.
            UpdatePreview();
            ValidateDatabaseImage();
        }

        // 路径改变
        private void txtImageDir_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke rebuilds the preview, which reloads the file for the current path.
            UpdatePreview();
            // 不校验，等 Leave 再校验
        }

        private void chkMaintainAspect_CheckedChanged(object sender, EventArgs e)
        {
            // Only turning the option on acts: the height is recomputed from the width using the
            // image's ratio. For a 600×300 px image and a width of 50.8 mm, ratio 0.5 gives a
            // height of 25.40. Turning it off changes nothing.
            if (chkMaintainAspect.Checked && _originalImage != null && !_isUpdatingSize)
            {
                // The guard stops the write to numHeight from running numHeight_TextChanged, which
                // would otherwise recompute the width from the rounded height.
                _isUpdatingSize = true;
                float ratio = (float)_originalImage.Height / (float)_originalImage.Width;
                _currentHeight = _currentWidth * ratio;
                numHeight.Text = _currentHeight.ToString("F2");
                _isUpdatingSize = false;
                UpdatePercentages();
                UpdatePreview();
            }
        }

        /// <summary>
        /// Accepts control keys such as Backspace, digits, and a single '.'. A minus sign is
        /// rejected, so negative values cannot be typed. A second '.' is refused when the box
        /// already contains one.
        /// </summary>
        private void NumericTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 允许控制字符（退格等），数字和一个小数点
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }
            if (e.KeyChar == '.' && (sender as TextBox).Text.IndexOf('.') > -1)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Empty or unparsable text reads as 0, so clearing a box sets that dimension to 0 rather
        /// than keeping the old value.
        /// </summary>
        private float GetValue(TextBox tb)
        {
            float val;
            return float.TryParse(tb.Text, out val) ? val : 0f;
        }

        // 逻辑核心：更新百分比数值（基于 原始图片像素转毫米 作为 100% 基准）
        private void UpdatePercentages()
        {
            // The 100 % base is the image printed at 300 DPI, which is pixels × 25.4 / 300 mm. For
            // example, 600 px gives 50.8 mm, so a width of 25.4 mm shows 50.00. The method returns
            // immediately while the guard is set, so callers clear the guard before calling it.
            if (_isUpdatingSize) return;
            // Set here so writing the percent boxes does not run their handlers, which would
            // otherwise rewrite width and height from the rounded percentages.
            _isUpdatingSize = true;
            if (_originalImage != null)
            {
                // 计算原始图片的毫米基准
                float originalWidthMm = (float)(_originalImage.Width * 25.4 / 300.0);
                float originalHeightMm = (float)(_originalImage.Height * 25.4 / 300.0);

                // 防止基准为 0 报错
                if (originalWidthMm > 0)
                    numWidthPercent.Text = ((_currentWidth / originalWidthMm) * 100).ToString("F2");
                else
                    numWidthPercent.Text = "0.00";

                if (originalHeightMm > 0)
                    numHeightPercent.Text = ((_currentHeight / originalHeightMm) * 100).ToString("F2");
                else
                    numHeightPercent.Text = "0.00";
            }
            else
            {
                // 没有图片时显示 0.00
                numWidthPercent.Text = "0.00";
                numHeightPercent.Text = "0.00";
            }

            _isUpdatingSize = false;
        }

        /// <summary>
        /// Typing a width updates the height when the ratio is kept. For a 600×300 px image, a
        /// width of 40 mm gives a height of 40 × 0.5 = 20.00.
        /// </summary>
        private void numWidth_TextChanged(object sender, EventArgs e)
        {
            if (_isUpdatingSize) return;
            _isUpdatingSize = true;
            _currentWidth = GetValue(numWidth);

            if (chkMaintainAspect.Checked && _originalImage != null)
            {
                float ratio = (float)_originalImage.Height / (float)_originalImage.Width;
                _currentHeight = _currentWidth * ratio;
                numHeight.Text = _currentHeight.ToString("F2");
            }
            // The guard is cleared before UpdatePercentages, because that method does nothing
            // while it is set.
            _isUpdatingSize = false;
            UpdatePercentages();
            UpdatePreview();
        }

        /// <summary>
        /// Mirror of the width handler, using the inverse ratio. For a 600×300 px image, a height
        /// of 20 mm gives a width of 20 × 2 = 40.00.
        /// </summary>
        private void numHeight_TextChanged(object sender, EventArgs e)
        {
            if (_isUpdatingSize) return;
            _isUpdatingSize = true;
            _currentHeight = GetValue(numHeight);

            if (chkMaintainAspect.Checked && _originalImage != null)
            {
                float ratio = (float)_originalImage.Width / (float)_originalImage.Height;
                _currentWidth = _currentHeight * ratio;
                numWidth.Text = _currentWidth.ToString("F2");
            }
            _isUpdatingSize = false;
            UpdatePercentages();
            UpdatePreview();
        }

        /// <summary>
        /// Without an image there is no 100 % base, so the entry is ignored. With a 600 px wide
        /// image, 50 % gives 50.8 × 0.5 = 25.40 mm.
        /// </summary>
        private void numWidthPercent_TextChanged(object sender, EventArgs e)
        {
            if (_isUpdatingSize || _originalImage == null) return;
            _isUpdatingSize = true;

            float originalWidthMm = (float)(_originalImage.Width * 25.4 / 300.0);
            float percent = GetValue(numWidthPercent);

            // 设置宽度
            _currentWidth = originalWidthMm * percent / 100f;
            numWidth.Text = _currentWidth.ToString("F2");

            // 如果保持比例，同步修改高度
            if (chkMaintainAspect.Checked)
            {
                // The text is copied while the guard is set, so the height-percent handler does
                // not run again. Both dimensions are scaled by the same percentage.
                // UpdatePercentages is not called here, so the typed percentage stays as entered.
                numHeightPercent.Text = numWidthPercent.Text;
                float originalHeightMm = (float)(_originalImage.Height * 25.4 / 300.0);
                _currentHeight = originalHeightMm * percent / 100f;
                numHeight.Text = _currentHeight.ToString("F2");
            }

            _isUpdatingSize = false;
            UpdatePreview();
        }

        private void numHeightPercent_TextChanged(object sender, EventArgs e)
        {
            if (_isUpdatingSize || _originalImage == null) return;
            _isUpdatingSize = true;

            // Mirror of the width-percent handler: the height comes from the percentage, and the
            // width follows when the ratio is kept.
            float originalHeightMm = (float)(_originalImage.Height * 25.4 / 300.0);
            float percent = GetValue(numHeightPercent);

            // 设置高度
            _currentHeight = originalHeightMm * percent / 100f;
            numHeight.Text = _currentHeight.ToString("F2");

            // 如果保持比例，同步修改宽度
            if (chkMaintainAspect.Checked)
            {
                numWidthPercent.Text = numHeightPercent.Text;
                float originalWidthMm = (float)(_originalImage.Width * 25.4 / 300.0);
                _currentWidth = originalWidthMm * percent / 100f;
                numWidth.Text = _currentWidth.ToString("F2");
            }

            _isUpdatingSize = false;
            UpdatePreview();
        }

        /// <summary>
        /// The threshold controls belong only to processing methods 1 and 2. For other methods they
        /// are hidden, but their value is still passed to the preview and saved.
        /// </summary>
        private void UpdateThresholdVisibility()
        {
            // 只有在 灰度过滤(1) 或 阈值过滤(2) 时显示阈值
            bool isVisible = (cmbProcessMethod.SelectedIndex == 1 || cmbProcessMethod.SelectedIndex == 2);
            lblThreshold.Visible = isVisible;
            lblThresholdValue.Visible = isVisible;
            trackBarThreshold.Visible = isVisible;
        }

        /// <summary>
        /// The chosen colour is stored only in _selectedColor and the swatch. The element gets it
        /// on OK.
        /// </summary>
        private void pnlColorPreview_Click(object sender, EventArgs e)
        {
            using (ColorDialog cd = new ColorDialog())
            {
                cd.Color = _selectedColor;
                if (cd.ShowDialog() == DialogResult.OK)
                {
                    _selectedColor = cd.Color;
                    pnlColorPreview.BackColor = _selectedColor;
                    UpdatePreview();
                }
            }
        }

        /// <summary>
        /// Rebuilds _originalImage from _tempBase64. It is called by the constructor and whenever a
        /// tab other than the database tab is selected. An empty string leaves the current image
        /// untouched.
        /// </summary>
        private void LoadInitialImage()
        {
            if (!string.IsNullOrEmpty(_tempBase64))
            {
                try
                {
                    // Bad Base64 or undecodable data is swallowed. _originalImage then stays as it
                    // was, null when the dialog opens, and the percentages show 0.00.
                    Image image = DecodeImage(Convert.FromBase64String(_tempBase64));
                    // The old image is disposed only after the new one decoded successfully, so a
                    // failed decode keeps the previous image.
                    if (_originalImage != null) _originalImage.Dispose();
                    _originalImage = image;
                    picOriginal.Image = _originalImage;
                    lblResolution.Text = LocalMsgManager.Instance.Get("ImageSettings_04") + $" {_originalImage.Width} X {_originalImage.Height}";
                }
                catch { }
            }
        }

        /// <summary>
        /// Decodes image data into a bitmap of its own. An image read with FromStream needs its
        /// stream for its whole lifetime, so the copy is made while the stream is open.
        /// </summary>
        private static Image DecodeImage(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            using (var decoded = Image.FromStream(ms))
            {
                // The returned bitmap does not depend on the stream, and the caller owns it.
                return new Bitmap(decoded);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "Image Files|*.png;*.jpg;*.jpeg;*.bmp;*.gif";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // The raw file bytes are kept, so the saved Base64 holds the file in its own
                    // format rather than a re-encoded image.
                    byte[] fileBytes = File.ReadAllBytes(ofd.FileName);
                    // The file is decoded before anything changes, so a file that is no image
                    // leaves the dialog as it was.
                    Image image;
                    try
                    {
                        image = DecodeImage(fileBytes);
                    }
                    catch
                    {
                        return;
                    }
                    txtFileName.Text = ofd.FileName;
                    // 更新显示文本
                    lblFileName2.Text = LocalMsgManager.Instance.Get("ImageSettings_01") + " " + ofd.FileName;
                    // Only reached after a successful decode, so _tempBase64 and _originalImage
                    // always come from the same file.
                    _tempBase64 = Convert.ToBase64String(fileBytes);

                    if (_originalImage != null)
                        _originalImage.Dispose(); // Dispose 释放旧图像

                    // picOriginal 的 Image 属性必须在 _originalImage = image 之后赋值
                    // 否则 picOriginal 会捕获到旧对象或已释放的对象
                    _originalImage = image;
                    picOriginal.Image = _originalImage;
                    lblResolution.Text = LocalMsgManager.Instance.Get("ImageSettings_04") + $" {_originalImage.Width} X {_originalImage.Height}";
                    // --- 计算初始尺寸 ---
                    SetInitialImageSize(_originalImage.Width, _originalImage.Height);
                    // 这里只更新百分比标签，因为它依赖原图分辨率
                    UpdatePercentages();
                    UpdatePreview();
                }
            }
        }

        /// <summary>
        /// Sets the size from the image at 300 DPI and scales it down, keeping the ratio, to fit
        /// the label. Example: a 1200×600 px image is 101.6×50.8 mm. On a 50×30 mm label, ratioW is
        /// 0.492 and ratioH is 0.591; the smaller factor gives 50.00×25.00 mm.
        /// </summary>
        private void SetInitialImageSize(int imgWidthPx, int imgHeightPx)
        {
            // 只有当尺寸为 0 或默认 20x20 时才自动计算（防止重新上传图片覆盖已设置的大小）
            if (_currentWidth == 0 || _currentHeight == 0 || (_currentWidth == 20 && _currentHeight == 20))
            {
                // 1. 根据公式计算毫米尺寸 (300 DPI)
                float mmW = (float)(imgWidthPx * 25.4 / 300.0);
                float mmH = (float)(imgHeightPx * 25.4 / 300.0);

                // --- 确保不超出标签范围 ---
                var doc = this.ImageElement.ParentDocument;
                if (doc != null)
                {
                    float maxW = doc.WidthInMm;
                    float maxH = doc.HeightInMm;

                    // 如果宽度或高度超过标签，进行等比缩放
                    if (mmW > maxW || mmH > maxH)
                    {
                        // 计算宽度和高度的缩放比例，取较小值以确保完全包含
                        float ratioW = maxW / mmW;
                        float ratioH = maxH / mmH;
                        float ratio = Math.Min(ratioW, ratioH);

                        mmW *= ratio;
                        mmH *= ratio;
                    }
                }

                // 2. 更新内部变量
                _currentWidth = mmW;
                _currentHeight = mmH;

                // 3. 更新界面输入框，期间屏蔽联动事件，结束后恢复原状态
                bool wasUpdating = _isUpdatingSize;
                _isUpdatingSize = true;
                numWidth.Text = _currentWidth.ToString("F2");
                numHeight.Text = _currentHeight.ToString("F2");
                _isUpdatingSize = wasUpdating;
            }
        }

        /// <summary>
        /// On the database tab it first reloads the source: the column value of the current record,
        /// combined with the folder, names the file to load. After that, any tab builds the
        /// processed image from _originalImage and the current settings.
        /// </summary>
        private void UpdatePreview()
        {
            // 先判断 TabControl 是否切换到了“数据库图像”页面 (索引 1)
            if (tabControlSource.SelectedIndex == 1)
            {
                string field = cmbDbField.SelectedItem?.ToString();
                string dir = txtImageDir.Text;

                // 没有数据库记录时，路径为空
                string fileName = "";
                if (!string.IsNullOrEmpty(field) && !string.IsNullOrEmpty(dir))
                {
                    var doc = this.ImageElement.ParentDocument;
                    if (doc != null)
                        fileName = doc.GetDatabaseValue(field, doc.CurrentRecordIndex);

                    // 有数据才显示路径
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        string fullPath = Path.Combine(dir, fileName);
                        lblFullPath.Text = LocalMsgManager.Instance.Get("ImageSettings_01") + " " + fullPath;

                        if (File.Exists(fullPath))
                        {
                            try
                            {
                                if (_originalImage != null) _originalImage.Dispose();
                                // Image.FromFile keeps the file open as long as the image lives.
                                // The Dispose override and the next reload release it.
                                _originalImage = Image.FromFile(fullPath);
                                picOriginal.Image = _originalImage;
                                lblResolution2.Text = LocalMsgManager.Instance.Get("ImageSettings_04") + $"{_originalImage.Width} X {_originalImage.Height}";
                                // As with a picked file, this only sets a size when the current
                                // one is still the default.
                                SetInitialImageSize(_originalImage.Width, _originalImage.Height);
                                UpdatePercentages();
                            }
                            catch
                            {
                                // The old image is disposed already; it must not be read again.
                                _originalImage = null;
                                picOriginal.Image = null;
                                lblResolution2.Text = LocalMsgManager.Instance.Get("ImageSettings_04");
                            }
                        }
                        else
                        {
                            picOriginal.Image = null;
                            lblResolution2.Text = LocalMsgManager.Instance.Get("ImageSettings_04");
                        }
                    }
                    else
                    {
                        // 没有记录 → 路径清空，不显示路径
                        lblFullPath.Text = LocalMsgManager.Instance.Get("ImageSettings_01"); // 只显示标签文字，不带路径
                        picOriginal.Image = null;
                        lblResolution2.Text = LocalMsgManager.Instance.Get("ImageSettings_04");
                    }
                }
                else
                {
                    // 字段或目录为空 → 路径清空
                    lblFullPath.Text = LocalMsgManager.Instance.Get("ImageSettings_01");
                    picOriginal.Image = null;
                    lblResolution2.Text = LocalMsgManager.Instance.Get("ImageSettings_04");
                    // With no field or folder, the image is dropped. Going back to the fixed tab
                    // rebuilds it through LoadInitialImage.
                    if (_originalImage != null)
                    {
                        _originalImage.Dispose();
                        _originalImage = null;
                    }
                }
            }
            else
            {
                // 固定图像页 — 直接用内存图像，不动
                picOriginal.Image = _originalImage;
            }

            // 处理生成右侧图像
            if (_originalImage == null)
            {
                // With no image, the processed picture is cleared and nothing is generated.
                picProcessed.Image = null;
                return;
            }

            int currentThreshold = trackBarThreshold.Value;

            // A throwaway element carries the dialog's current settings, so the edited element is
            // not changed before OK. How GetProcessedImage uses these values is decided inside
            // ImageElement.
            ImageElement tempElement = new ImageElement();
            tempElement.Base64Data = _tempBase64;
            tempElement.ProcessingMethod = (ImageProcessingenum)cmbProcessMethod.SelectedIndex; // 显式转为枚举
            tempElement.Threshold = currentThreshold;
            tempElement.ForeColor = _selectedColor;
            tempElement.SizeInMm = new SizeF(_currentWidth, _currentHeight);
            tempElement.IsBackgroundTransparent = chkTransparent.Checked;

            // 如果当前是数据库模式，需要传递数据库上下文给临时元素
            if (tabControlSource.SelectedIndex == 1)
            {
                // In database mode the temporary element also gets the binding and the document,
                // since it has no image of its own to resolve the file from.
                tempElement.IsDatabaseLinked = true;
                tempElement.DatabaseField = cmbDbField.SelectedItem?.ToString();
                tempElement.ImageBaseDirectory = txtImageDir.Text;
                tempElement.ParentDocument = this.ImageElement.ParentDocument; // 关键：提供上下文
            }

            // The dialog owns the bitmap it put into picProcessed, so it disposes it before the
            // new one is made.
            if (picProcessed.Image != null)
            {
                picProcessed.Image.Dispose();
                picProcessed.Image = null;
            }

            // 调用 ImageElement 的处理方法
            var resultImg = tempElement.GetProcessedImage();

            if (resultImg != null)
            {
                // picProcessed receives its own copy, which the next call disposes.
                picProcessed.Image = new Bitmap(resultImg);
            }
        }

        /// <summary>
        /// Scroll fires only on user changes, so the number label and the preview follow the
        /// slider.
        /// </summary>
        private void trackBarThreshold_Scroll(object sender, EventArgs e)
        {
            lblThresholdValue.Text = trackBarThreshold.Value.ToString();
            UpdatePreview();
        }

        private void cmbProcessMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateThresholdVisibility();
            UpdatePreview();
        }

        private void cmbRotation_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hides the dialog and pauses 200 ms so it has left the screen before ScreenCaptureForm's
        /// constructor copies the screen.
        /// </summary>
        private void btnStartScreenshot_Click(object sender, EventArgs e)
        {
            this.Hide();
            System.Threading.Thread.Sleep(200);

            using (var sf = new ScreenCaptureForm())
            {
                if (sf.ShowDialog() == DialogResult.OK && sf.CapturedImage != null)
                {
                    if (_originalImage != null) _originalImage.Dispose();
                    // A copy is needed because CapturedImage is disposed together with the capture
                    // form at the end of the using block.
                    _originalImage = new Bitmap(sf.CapturedImage);

                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The capture is stored as PNG Base64, so OK saves it like any fixed
                        // image.
                        _originalImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        _tempBase64 = Convert.ToBase64String(ms.ToArray());
                    }

                    picOriginal.Image = _originalImage;
                    lblResolution.Text = LocalMsgManager.Instance.Get("ImageSettings_04") + $" {_originalImage.Width} X {_originalImage.Height}";
                    // The file name box shows localized text instead of a path, and OK saves that
                    // text as SourcePath.
                    txtFileName.Text = LocalMsgManager.Instance.Get("ImageSettings_05");
                    SetInitialImageSize(_originalImage.Width, _originalImage.Height);
                    UpdatePercentages();
                    UpdatePreview();
                }
            }

            // Runs whether the capture succeeded or was cancelled.
            this.Show();
        }

        /// <summary>
        /// Only index 1 means a database binding. The fixed-image tab and the screenshot tab both
        /// save _tempBase64. When a check fails, the method returns before anything is written, so
        /// the element stays unchanged and the dialog stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // 先获取控件值，再执行任何可能关闭窗口的操作
            // 1. 根据当前选中的页面 (Tab) 决定保存哪部分数据
            if (tabControlSource.SelectedIndex == 1) // 用户选中了“数据库图像”页
            {
                // 验证
                if (cmbDbField.SelectedIndex < 0)
                {
                    MessageBox.Show(LocalMsgManager.Instance.Get("ImageSettings_06"));
                    return;
                }

                // SelectedIndex is at least 0 here, so SelectedItem is not null.
                string field = cmbDbField.SelectedItem.ToString();
                string dir = txtImageDir.Text;

                // 读取当前记录的文件名
                string fileName = "";
                LabelDocument doc = this.ImageElement.ParentDocument;
                if (doc != null)
                {
                    fileName = doc.GetDatabaseValue(field, doc.CurrentRecordIndex);
                }

                // An empty value, for example when there is no record, passes. Existence is only
                // checked when there is a file name, and an empty folder means the name is used as
                // it is.
                if (!string.IsNullOrEmpty(fileName))
                {
                    string fp = string.IsNullOrEmpty(dir) ? fileName : Path.Combine(dir, fileName);
                    if (!File.Exists(fp))
                    {
                        MessageBox.Show(LocalMsgManager.Instance.Get("ImageSettings_07"));
                        return;
                    }
                }

                // 保存
                this.ImageElement.IsDatabaseLinked = true;
                this.ImageElement.DatabaseField = field;
                this.ImageElement.ImageBaseDirectory = dir;
            }
            else
            {
                // 固定图像
                if (string.IsNullOrEmpty(_tempBase64))
                {
                    MessageBox.Show(LocalMsgManager.Instance.Get("ImageSettings_08"));
                    return;
                }
                this.ImageElement.IsDatabaseLinked = false;
                this.ImageElement.Base64Data = _tempBase64;
                this.ImageElement.SourcePath = txtFileName.Text;
            }

            // 其他参数保存
            this.ImageElement.LocationInMm = new PointF(_currentX, _currentY);
            this.ImageElement.MaintainAspectRatio = chkMaintainAspect.Checked;
            this.ImageElement.FixedSize = chkFixedSize.Checked;
            this.ImageElement.SizeInMm = new SizeF(_currentWidth, _currentHeight);
            this.ImageElement.Threshold = trackBarThreshold.Value;
            this.ImageElement.ProcessingMethod = (ImageProcessingenum)cmbProcessMethod.SelectedIndex;
            this.ImageElement.ForeColor = _selectedColor;
            this.ImageElement.IsBackgroundTransparent = chkTransparent.Checked;
            this.ImageElement.DoNotPrint = chkDoNotPrint.Checked;
            this.ImageElement.Locked = chkLocked.Checked;

            // There is no default case: if no rotation is selected, Rotation keeps its previous
            // value.
            switch (cmbRotation.SelectedIndex)
            {
                case 0: this.ImageElement.Rotation = 0; break;
                case 1: this.ImageElement.Rotation = 90; break;
                case 2: this.ImageElement.Rotation = 180; break;
                case 3: this.ImageElement.Rotation = 270; break;
            }

            // DialogResult is set before Close, so the caller of ShowDialog receives OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        // 辅助方法：校验数据库图片是否存在，不存在时提示
        private void ValidateDatabaseImage()
        {
            // Shows a message only when the database tab is active, the field and folder are both
            // set, the record has a value, and the combined path does not exist. In every other
            // case it stays silent.
            if (_isInitializing) return;
            if (tabControlSource.SelectedIndex != 1) return;

            string field = cmbDbField.SelectedItem?.ToString();
            string dir = txtImageDir.Text;
            if (string.IsNullOrEmpty(field) || string.IsNullOrEmpty(dir)) return;

            // 从数据库读取值
            string fileName = "";
            LabelDocument doc = this.ImageElement.ParentDocument;
            if (doc != null)
                fileName = doc.GetDatabaseValue(field, doc.CurrentRecordIndex);

            if (!string.IsNullOrEmpty(fileName))
            {
                string fullPath = Path.Combine(dir, fileName);
                if (!File.Exists(fullPath))
                {
                    MessageBox.Show(LocalMsgManager.Instance.Get("ImageSettings_07"));
                }
            }
        }

        /// <summary>
        /// Besides the designer components, the dialog disposes _originalImage, which it owns; an
        /// image loaded from a database file would otherwise keep that file open.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // Releases the file that a database image keeps open.
                _originalImage?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageSettingsDialog));
            this.lblDbField = new System.Windows.Forms.Label();
            this.cmbDbField = new System.Windows.Forms.ComboBox();
            this.lblImageDir = new System.Windows.Forms.Label();
            this.txtImageDir = new System.Windows.Forms.TextBox();
            this.btnBrowseDir = new System.Windows.Forms.Button();
            this.lblFullPath = new System.Windows.Forms.Label();
            this.lblResolution2 = new System.Windows.Forms.Label();
            this.btnStartScreenshot = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControlSource = new System.Windows.Forms.TabControl();
            this.tabFixedImage = new System.Windows.Forms.TabPage();
            this.lblResolution = new System.Windows.Forms.Label();
            this.lblFileName2 = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.lblFileName1 = new System.Windows.Forms.Label();
            this.tabDatabaseImage = new System.Windows.Forms.TabPage();
            this.tabScreenshot = new System.Windows.Forms.TabPage();
            this.grpPreview = new System.Windows.Forms.GroupBox();
            this.btnSavePCX = new System.Windows.Forms.Button();
            this.btnSaveBMP = new System.Windows.Forms.Button();
            this.lblPrintImage = new System.Windows.Forms.Label();
            this.lblOriginalImage = new System.Windows.Forms.Label();
            this.lblArrow = new System.Windows.Forms.Label();
            this.picProcessed = new System.Windows.Forms.PictureBox();
            this.picOriginal = new System.Windows.Forms.PictureBox();
            this.tabControlParams = new System.Windows.Forms.TabControl();
            this.tabImageParams = new System.Windows.Forms.TabPage();
            this.pnlColorPreview = new System.Windows.Forms.Panel();
            this.lblColor = new System.Windows.Forms.Label();
            this.cmbRotation = new System.Windows.Forms.ComboBox();
            this.lblRotation = new System.Windows.Forms.Label();
            this.lblThresholdValue = new System.Windows.Forms.Label();
            this.trackBarThreshold = new System.Windows.Forms.TrackBar();
            this.lblThreshold = new System.Windows.Forms.Label();
            this.cmbProcessMethod = new System.Windows.Forms.ComboBox();
            this.lblProcessMethod = new System.Windows.Forms.Label();
            this.tabSizePos = new System.Windows.Forms.TabPage();
            this.chkFixedSize = new System.Windows.Forms.CheckBox();
            this.lblPercent2 = new System.Windows.Forms.Label();
            this.numHeightPercent = new System.Windows.Forms.TextBox();
            this.lblMmH = new System.Windows.Forms.Label();
            this.lblPercent1 = new System.Windows.Forms.Label();
            this.numWidthPercent = new System.Windows.Forms.TextBox();
            this.lblMmW = new System.Windows.Forms.Label();
            this.lblMmY = new System.Windows.Forms.Label();
            this.numY = new System.Windows.Forms.TextBox();
            this.lblY = new System.Windows.Forms.Label();
            this.lblMmX = new System.Windows.Forms.Label();
            this.numX = new System.Windows.Forms.TextBox();
            this.lblX = new System.Windows.Forms.Label();
            this.chkMaintainAspect = new System.Windows.Forms.CheckBox();
            this.numHeight = new System.Windows.Forms.TextBox();
            this.lblHeight = new System.Windows.Forms.Label();
            this.numWidth = new System.Windows.Forms.TextBox();
            this.lblWidth = new System.Windows.Forms.Label();
            this.tabOtherParams = new System.Windows.Forms.TabPage();
            this.chkLocked = new System.Windows.Forms.CheckBox();
            this.chkDoNotPrint = new System.Windows.Forms.CheckBox();
            this.chkTransparent = new System.Windows.Forms.CheckBox();
            this.tabControlSource.SuspendLayout();
            this.tabFixedImage.SuspendLayout();
            this.tabDatabaseImage.SuspendLayout();
            this.tabScreenshot.SuspendLayout();
            this.grpPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picProcessed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOriginal)).BeginInit();
            this.tabControlParams.SuspendLayout();
            this.tabImageParams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarThreshold)).BeginInit();
            this.tabSizePos.SuspendLayout();
            this.tabOtherParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDbField
            // 
            resources.ApplyResources(this.lblDbField, "lblDbField");
            this.lblDbField.Name = "lblDbField";
            // 
            // cmbDbField
            // 
            resources.ApplyResources(this.cmbDbField, "cmbDbField");
            this.cmbDbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDbField.FormattingEnabled = true;
            this.cmbDbField.Name = "cmbDbField";
            this.cmbDbField.SelectedIndexChanged += new System.EventHandler(this.cmbDbField_SelectedIndexChanged);
            // 
            // lblImageDir
            // 
            resources.ApplyResources(this.lblImageDir, "lblImageDir");
            this.lblImageDir.Name = "lblImageDir";
            // 
            // txtImageDir
            // 
            resources.ApplyResources(this.txtImageDir, "txtImageDir");
            this.txtImageDir.Name = "txtImageDir";
            this.txtImageDir.TextChanged += new System.EventHandler(this.txtImageDir_TextChanged);
            // 
            // btnBrowseDir
            // 
            resources.ApplyResources(this.btnBrowseDir, "btnBrowseDir");
            this.btnBrowseDir.Name = "btnBrowseDir";
            this.btnBrowseDir.UseVisualStyleBackColor = true;
            this.btnBrowseDir.Click += new System.EventHandler(this.btnBrowseDir_Click);
            // 
            // lblFullPath
            // 
            resources.ApplyResources(this.lblFullPath, "lblFullPath");
            this.lblFullPath.Name = "lblFullPath";
            // 
            // lblResolution2
            // 
            resources.ApplyResources(this.lblResolution2, "lblResolution2");
            this.lblResolution2.Name = "lblResolution2";
            // 
            // btnStartScreenshot
            // 
            resources.ApplyResources(this.btnStartScreenshot, "btnStartScreenshot");
            this.btnStartScreenshot.Name = "btnStartScreenshot";
            this.btnStartScreenshot.UseVisualStyleBackColor = true;
            this.btnStartScreenshot.Click += new System.EventHandler(this.btnStartScreenshot_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tabControlSource
            // 
            resources.ApplyResources(this.tabControlSource, "tabControlSource");
            this.tabControlSource.Controls.Add(this.tabFixedImage);
            this.tabControlSource.Controls.Add(this.tabDatabaseImage);
            this.tabControlSource.Controls.Add(this.tabScreenshot);
            this.tabControlSource.Name = "tabControlSource";
            this.tabControlSource.SelectedIndex = 0;
            // 
            // tabFixedImage
            // 
            this.tabFixedImage.Controls.Add(this.lblResolution);
            this.tabFixedImage.Controls.Add(this.lblFileName2);
            this.tabFixedImage.Controls.Add(this.btnBrowse);
            this.tabFixedImage.Controls.Add(this.txtFileName);
            this.tabFixedImage.Controls.Add(this.lblFileName1);
            resources.ApplyResources(this.tabFixedImage, "tabFixedImage");
            this.tabFixedImage.Name = "tabFixedImage";
            this.tabFixedImage.UseVisualStyleBackColor = true;
            // 
            // lblResolution
            // 
            resources.ApplyResources(this.lblResolution, "lblResolution");
            this.lblResolution.Name = "lblResolution";
            // 
            // lblFileName2
            // 
            resources.ApplyResources(this.lblFileName2, "lblFileName2");
            this.lblFileName2.Name = "lblFileName2";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtFileName
            // 
            resources.ApplyResources(this.txtFileName, "txtFileName");
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            // 
            // lblFileName1
            // 
            resources.ApplyResources(this.lblFileName1, "lblFileName1");
            this.lblFileName1.Name = "lblFileName1";
            // 
            // tabDatabaseImage
            // 
            this.tabDatabaseImage.Controls.Add(this.lblResolution2);
            this.tabDatabaseImage.Controls.Add(this.lblFullPath);
            this.tabDatabaseImage.Controls.Add(this.btnBrowseDir);
            this.tabDatabaseImage.Controls.Add(this.txtImageDir);
            this.tabDatabaseImage.Controls.Add(this.lblImageDir);
            this.tabDatabaseImage.Controls.Add(this.cmbDbField);
            this.tabDatabaseImage.Controls.Add(this.lblDbField);
            resources.ApplyResources(this.tabDatabaseImage, "tabDatabaseImage");
            this.tabDatabaseImage.Name = "tabDatabaseImage";
            this.tabDatabaseImage.UseVisualStyleBackColor = true;
            // 
            // tabScreenshot
            // 
            this.tabScreenshot.Controls.Add(this.btnStartScreenshot);
            resources.ApplyResources(this.tabScreenshot, "tabScreenshot");
            this.tabScreenshot.Name = "tabScreenshot";
            this.tabScreenshot.UseVisualStyleBackColor = true;
            // 
            // grpPreview
            // 
            this.grpPreview.Controls.Add(this.btnSavePCX);
            this.grpPreview.Controls.Add(this.btnSaveBMP);
            this.grpPreview.Controls.Add(this.lblPrintImage);
            this.grpPreview.Controls.Add(this.lblOriginalImage);
            this.grpPreview.Controls.Add(this.lblArrow);
            this.grpPreview.Controls.Add(this.picProcessed);
            this.grpPreview.Controls.Add(this.picOriginal);
            resources.ApplyResources(this.grpPreview, "grpPreview");
            this.grpPreview.Name = "grpPreview";
            this.grpPreview.TabStop = false;
            // 
            // btnSavePCX
            // 
            resources.ApplyResources(this.btnSavePCX, "btnSavePCX");
            this.btnSavePCX.Name = "btnSavePCX";
            this.btnSavePCX.UseVisualStyleBackColor = true;
            // 
            // btnSaveBMP
            // 
            resources.ApplyResources(this.btnSaveBMP, "btnSaveBMP");
            this.btnSaveBMP.Name = "btnSaveBMP";
            this.btnSaveBMP.UseVisualStyleBackColor = true;
            // 
            // lblPrintImage
            // 
            resources.ApplyResources(this.lblPrintImage, "lblPrintImage");
            this.lblPrintImage.Name = "lblPrintImage";
            // 
            // lblOriginalImage
            // 
            resources.ApplyResources(this.lblOriginalImage, "lblOriginalImage");
            this.lblOriginalImage.Name = "lblOriginalImage";
            // 
            // lblArrow
            // 
            resources.ApplyResources(this.lblArrow, "lblArrow");
            this.lblArrow.Name = "lblArrow";
            // 
            // picProcessed
            // 
            resources.ApplyResources(this.picProcessed, "picProcessed");
            this.picProcessed.BackColor = System.Drawing.Color.LightBlue;
            this.picProcessed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picProcessed.Name = "picProcessed";
            this.picProcessed.TabStop = false;
            // 
            // picOriginal
            // 
            resources.ApplyResources(this.picOriginal, "picOriginal");
            this.picOriginal.BackColor = System.Drawing.Color.LightBlue;
            this.picOriginal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picOriginal.Name = "picOriginal";
            this.picOriginal.TabStop = false;
            // 
            // tabControlParams
            // 
            resources.ApplyResources(this.tabControlParams, "tabControlParams");
            this.tabControlParams.Controls.Add(this.tabImageParams);
            this.tabControlParams.Controls.Add(this.tabSizePos);
            this.tabControlParams.Controls.Add(this.tabOtherParams);
            this.tabControlParams.Name = "tabControlParams";
            this.tabControlParams.SelectedIndex = 0;
            // 
            // tabImageParams
            // 
            this.tabImageParams.Controls.Add(this.pnlColorPreview);
            this.tabImageParams.Controls.Add(this.lblColor);
            this.tabImageParams.Controls.Add(this.cmbRotation);
            this.tabImageParams.Controls.Add(this.lblRotation);
            this.tabImageParams.Controls.Add(this.lblThresholdValue);
            this.tabImageParams.Controls.Add(this.trackBarThreshold);
            this.tabImageParams.Controls.Add(this.lblThreshold);
            this.tabImageParams.Controls.Add(this.cmbProcessMethod);
            this.tabImageParams.Controls.Add(this.lblProcessMethod);
            resources.ApplyResources(this.tabImageParams, "tabImageParams");
            this.tabImageParams.Name = "tabImageParams";
            this.tabImageParams.UseVisualStyleBackColor = true;
            // 
            // pnlColorPreview
            // 
            resources.ApplyResources(this.pnlColorPreview, "pnlColorPreview");
            this.pnlColorPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlColorPreview.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlColorPreview.Name = "pnlColorPreview";
            this.pnlColorPreview.Click += new System.EventHandler(this.pnlColorPreview_Click);
            // 
            // lblColor
            // 
            resources.ApplyResources(this.lblColor, "lblColor");
            this.lblColor.Name = "lblColor";
            // 
            // cmbRotation
            // 
            resources.ApplyResources(this.cmbRotation, "cmbRotation");
            this.cmbRotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRotation.FormattingEnabled = true;
            this.cmbRotation.Items.AddRange(new object[] {
            resources.GetString("cmbRotation.Items"),
            resources.GetString("cmbRotation.Items1"),
            resources.GetString("cmbRotation.Items2"),
            resources.GetString("cmbRotation.Items3")});
            this.cmbRotation.Name = "cmbRotation";
            this.cmbRotation.SelectedIndexChanged += new System.EventHandler(this.cmbRotation_SelectedIndexChanged);
            // 
            // lblRotation
            // 
            resources.ApplyResources(this.lblRotation, "lblRotation");
            this.lblRotation.Name = "lblRotation";
            // 
            // lblThresholdValue
            // 
            resources.ApplyResources(this.lblThresholdValue, "lblThresholdValue");
            this.lblThresholdValue.Name = "lblThresholdValue";
            // 
            // trackBarThreshold
            // 
            resources.ApplyResources(this.trackBarThreshold, "trackBarThreshold");
            this.trackBarThreshold.Maximum = 255;
            this.trackBarThreshold.Name = "trackBarThreshold";
            this.trackBarThreshold.Value = 128;
            this.trackBarThreshold.Scroll += new System.EventHandler(this.trackBarThreshold_Scroll);
            // 
            // lblThreshold
            // 
            resources.ApplyResources(this.lblThreshold, "lblThreshold");
            this.lblThreshold.Name = "lblThreshold";
            // 
            // cmbProcessMethod
            // 
            resources.ApplyResources(this.cmbProcessMethod, "cmbProcessMethod");
            this.cmbProcessMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProcessMethod.FormattingEnabled = true;
            this.cmbProcessMethod.Items.AddRange(new object[] {
            resources.GetString("cmbProcessMethod.Items"),
            resources.GetString("cmbProcessMethod.Items1"),
            resources.GetString("cmbProcessMethod.Items2"),
            resources.GetString("cmbProcessMethod.Items3"),
            resources.GetString("cmbProcessMethod.Items4"),
            resources.GetString("cmbProcessMethod.Items5"),
            resources.GetString("cmbProcessMethod.Items6"),
            resources.GetString("cmbProcessMethod.Items7"),
            resources.GetString("cmbProcessMethod.Items8")});
            this.cmbProcessMethod.Name = "cmbProcessMethod";
            this.cmbProcessMethod.SelectedIndexChanged += new System.EventHandler(this.cmbProcessMethod_SelectedIndexChanged);
            // 
            // lblProcessMethod
            // 
            resources.ApplyResources(this.lblProcessMethod, "lblProcessMethod");
            this.lblProcessMethod.Name = "lblProcessMethod";
            // 
            // tabSizePos
            // 
            this.tabSizePos.Controls.Add(this.chkFixedSize);
            this.tabSizePos.Controls.Add(this.lblPercent2);
            this.tabSizePos.Controls.Add(this.numHeightPercent);
            this.tabSizePos.Controls.Add(this.lblMmH);
            this.tabSizePos.Controls.Add(this.lblPercent1);
            this.tabSizePos.Controls.Add(this.numWidthPercent);
            this.tabSizePos.Controls.Add(this.lblMmW);
            this.tabSizePos.Controls.Add(this.lblMmY);
            this.tabSizePos.Controls.Add(this.numY);
            this.tabSizePos.Controls.Add(this.lblY);
            this.tabSizePos.Controls.Add(this.lblMmX);
            this.tabSizePos.Controls.Add(this.numX);
            this.tabSizePos.Controls.Add(this.lblX);
            this.tabSizePos.Controls.Add(this.chkMaintainAspect);
            this.tabSizePos.Controls.Add(this.numHeight);
            this.tabSizePos.Controls.Add(this.lblHeight);
            this.tabSizePos.Controls.Add(this.numWidth);
            this.tabSizePos.Controls.Add(this.lblWidth);
            resources.ApplyResources(this.tabSizePos, "tabSizePos");
            this.tabSizePos.Name = "tabSizePos";
            this.tabSizePos.UseVisualStyleBackColor = true;
            // 
            // chkFixedSize
            // 
            resources.ApplyResources(this.chkFixedSize, "chkFixedSize");
            this.chkFixedSize.Name = "chkFixedSize";
            this.chkFixedSize.UseVisualStyleBackColor = true;
            // 
            // lblPercent2
            // 
            resources.ApplyResources(this.lblPercent2, "lblPercent2");
            this.lblPercent2.Name = "lblPercent2";
            // 
            // numHeightPercent
            // 
            resources.ApplyResources(this.numHeightPercent, "numHeightPercent");
            this.numHeightPercent.Name = "numHeightPercent";
            // 
            // lblMmH
            // 
            resources.ApplyResources(this.lblMmH, "lblMmH");
            this.lblMmH.Name = "lblMmH";
            // 
            // lblPercent1
            // 
            resources.ApplyResources(this.lblPercent1, "lblPercent1");
            this.lblPercent1.Name = "lblPercent1";
            // 
            // numWidthPercent
            // 
            resources.ApplyResources(this.numWidthPercent, "numWidthPercent");
            this.numWidthPercent.Name = "numWidthPercent";
            // 
            // lblMmW
            // 
            resources.ApplyResources(this.lblMmW, "lblMmW");
            this.lblMmW.Name = "lblMmW";
            // 
            // lblMmY
            // 
            resources.ApplyResources(this.lblMmY, "lblMmY");
            this.lblMmY.Name = "lblMmY";
            // 
            // numY
            // 
            resources.ApplyResources(this.numY, "numY");
            this.numY.Name = "numY";
            // 
            // lblY
            // 
            resources.ApplyResources(this.lblY, "lblY");
            this.lblY.Name = "lblY";
            // 
            // lblMmX
            // 
            resources.ApplyResources(this.lblMmX, "lblMmX");
            this.lblMmX.Name = "lblMmX";
            // 
            // numX
            // 
            resources.ApplyResources(this.numX, "numX");
            this.numX.Name = "numX";
            // 
            // lblX
            // 
            resources.ApplyResources(this.lblX, "lblX");
            this.lblX.Name = "lblX";
            // 
            // chkMaintainAspect
            // 
            resources.ApplyResources(this.chkMaintainAspect, "chkMaintainAspect");
            this.chkMaintainAspect.Name = "chkMaintainAspect";
            this.chkMaintainAspect.UseVisualStyleBackColor = true;
            // 
            // numHeight
            // 
            resources.ApplyResources(this.numHeight, "numHeight");
            this.numHeight.Name = "numHeight";
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            this.lblHeight.Name = "lblHeight";
            // 
            // numWidth
            // 
            resources.ApplyResources(this.numWidth, "numWidth");
            this.numWidth.Name = "numWidth";
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // tabOtherParams
            // 
            this.tabOtherParams.Controls.Add(this.chkLocked);
            this.tabOtherParams.Controls.Add(this.chkDoNotPrint);
            this.tabOtherParams.Controls.Add(this.chkTransparent);
            resources.ApplyResources(this.tabOtherParams, "tabOtherParams");
            this.tabOtherParams.Name = "tabOtherParams";
            this.tabOtherParams.UseVisualStyleBackColor = true;
            // 
            // chkLocked
            // 
            resources.ApplyResources(this.chkLocked, "chkLocked");
            this.chkLocked.Name = "chkLocked";
            this.chkLocked.UseVisualStyleBackColor = true;
            // 
            // chkDoNotPrint
            // 
            resources.ApplyResources(this.chkDoNotPrint, "chkDoNotPrint");
            this.chkDoNotPrint.Name = "chkDoNotPrint";
            this.chkDoNotPrint.UseVisualStyleBackColor = true;
            // 
            // chkTransparent
            // 
            resources.ApplyResources(this.chkTransparent, "chkTransparent");
            this.chkTransparent.Name = "chkTransparent";
            this.chkTransparent.UseVisualStyleBackColor = true;
            // 
            // ImageSettingsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlParams);
            this.Controls.Add(this.grpPreview);
            this.Controls.Add(this.tabControlSource);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImageSettingsDialog";
            this.tabControlSource.ResumeLayout(false);
            this.tabFixedImage.ResumeLayout(false);
            this.tabFixedImage.PerformLayout();
            this.tabDatabaseImage.ResumeLayout(false);
            this.tabDatabaseImage.PerformLayout();
            this.tabScreenshot.ResumeLayout(false);
            this.grpPreview.ResumeLayout(false);
            this.grpPreview.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picProcessed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOriginal)).EndInit();
            this.tabControlParams.ResumeLayout(false);
            this.tabImageParams.ResumeLayout(false);
            this.tabImageParams.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarThreshold)).EndInit();
            this.tabSizePos.ResumeLayout(false);
            this.tabSizePos.PerformLayout();
            this.tabOtherParams.ResumeLayout(false);
            this.tabOtherParams.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private Label lblDbField;
        private ComboBox cmbDbField;
        private Label lblImageDir;
        private TextBox txtImageDir;
        private Button btnBrowseDir;
        private Label lblFullPath;
        private Label lblResolution2;
        private Button btnOK;
        private Button btnCancel;
        private TabControl tabControlSource;
        private TabPage tabFixedImage;
        private TabPage tabDatabaseImage;
        private TabPage tabScreenshot;
        private Label lblFileName1;
        private TextBox txtFileName;
        private Button btnBrowse;
        private Label lblFileName2;
        private Label lblResolution;
        private GroupBox grpPreview;
        private PictureBox picOriginal;
        private PictureBox picProcessed;
        private Label lblArrow;
        private Label lblOriginalImage;
        private Label lblPrintImage;
        private Button btnSaveBMP;
        private Button btnSavePCX;
        private Button btnStartScreenshot;
        private TabControl tabControlParams;
        private TabPage tabImageParams;
        private TabPage tabSizePos;
        private TabPage tabOtherParams;
        private Label lblProcessMethod;
        private ComboBox cmbProcessMethod;
        private Label lblThreshold;
        private TrackBar trackBarThreshold;
        private Label lblThresholdValue;
        private Label lblRotation;
        private ComboBox cmbRotation;
        private Label lblColor;
        private Panel pnlColorPreview;
        private Label lblWidth;
        private TextBox numWidth;
        private Label lblHeight;
        private TextBox numHeight;
        private CheckBox chkMaintainAspect;
        private Label lblX;
        private TextBox numX;
        private Label lblMmX;
        private Label lblY;
        private TextBox numY; private Label lblMmY;
        // 宽度百分比行
        private Label lblMmW;
        private TextBox numWidthPercent;
        private Label lblPercent1;      // 给 numWidthPercent 配一个 "%" 标签

        // 高度百分比行
        private Label lblMmH;
        private TextBox numHeightPercent;
        private Label lblPercent2;      // 给 numHeightPercent 配一个 "%" 标签
        private CheckBox chkFixedSize;
        private CheckBox chkTransparent;
        private CheckBox chkDoNotPrint;
        private CheckBox chkLocked;

        // 区域截图窗体：全屏显示屏幕快照，按住左键拖动选择截取区域，Esc 取消
        private class ScreenCaptureForm : Form
        {
            /// <summary>
            /// The screen bitmap is taken once in the constructor. All painting and the final crop
            /// read from it, never from the live screen.
            /// </summary>
            private Point _startPoint;
            private Rectangle _captureRect;
            private bool _isSelecting;
            private Bitmap _screenSnapshot;
            private Rectangle _screenBounds;

            public Bitmap CapturedImage { get; private set; }

            /// <summary>
            /// The borderless form covers the whole virtual screen, which can start at negative
            /// coordinates with several monitors. Copying the screen to point (0,0) of the bitmap
            /// makes form coordinates and bitmap pixels line up, so the mouse rectangle can be used
            /// directly as the source rectangle.
            /// </summary>
            public ScreenCaptureForm()
            {
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                this.StartPosition = FormStartPosition.Manual;
                _screenBounds = SystemInformation.VirtualScreen;
                this.Bounds = _screenBounds;
                this.DoubleBuffered = true;
                this.Cursor = Cursors.Cross;
                this.TopMost = true;
                this.ShowInTaskbar = false;

                // 先抓取整个虚拟屏幕作为背景
                _screenSnapshot = new Bitmap(_screenBounds.Width, _screenBounds.Height);
                using (Graphics g = Graphics.FromImage(_screenSnapshot))
                {
                    g.CopyFromScreen(_screenBounds.X, _screenBounds.Y, 0, 0, _screenBounds.Size, CopyPixelOperation.SourceCopy);
                }
            }

            /// <summary>
            /// Draws the snapshot, darkens all of it, then redraws the selected rectangle from the
            /// snapshot undimmed and outlines it in red.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.DrawImage(_screenSnapshot, 0, 0);

                // 半透明遮罩
                using (Brush mask = new SolidBrush(Color.FromArgb(100, Color.Black)))
                {
                    e.Graphics.FillRectangle(mask, 0, 0, this.Width, this.Height);
                }

                // 选中区域显示原图并画红框
                if (_isSelecting && _captureRect.Width > 0 && _captureRect.Height > 0)
                {
                    e.Graphics.DrawImage(_screenSnapshot, _captureRect, _captureRect, GraphicsUnit.Pixel);
                    using (Pen pen = new Pen(Color.Red, 2f))
                    {
                        e.Graphics.DrawRectangle(pen, _captureRect);
                    }
                }
            }

            /// <summary>
            /// Only the left button starts a selection, beginning with an empty rectangle at the
            /// press point.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    _isSelecting = true;
                    _startPoint = e.Location;
                    _captureRect = new Rectangle(e.Location, new Size(0, 0));
                }
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                if (_isSelecting)
                {
                    // Normalises the rectangle for any drag direction. For a press at (100,80) and
                    // the mouse at (40,120), the result is x 40, y 80, width 60, height 40.
                    _captureRect = new Rectangle(
                        Math.Min(_startPoint.X, e.X),
                        Math.Min(_startPoint.Y, e.Y),
                        Math.Abs(_startPoint.X - e.X),
                        Math.Abs(_startPoint.Y - e.Y));
                    this.Invalidate();
                }
            }

            /// <summary>
            /// A click without dragging gives an empty rectangle, so the form stays open and the
            /// next press starts again.
            /// </summary>
            protected override void OnMouseUp(MouseEventArgs e)
            {
                if (_isSelecting)
                {
                    _isSelecting = false;
                    if (_captureRect.Width > 0 && _captureRect.Height > 0)
                    {
                        // CapturedImage belongs to this form and is disposed with it, so callers
                        // must copy it before the form is disposed.
                        CapturedImage = new Bitmap(_captureRect.Width, _captureRect.Height);
                        using (Graphics g = Graphics.FromImage(CapturedImage))
                        {
                            g.DrawImage(_screenSnapshot, new Rectangle(0, 0, _captureRect.Width, _captureRect.Height), _captureRect, GraphicsUnit.Pixel);
                        }
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
            }

            /// <summary>
            /// Escape is the only way to close without a capture. The result is Cancel and
            /// CapturedImage stays null.
            /// </summary>
            protected override void OnKeyDown(KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }

            /// <summary>
            /// Frees both the full snapshot and the cropped capture.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _screenSnapshot?.Dispose();
                    CapturedImage?.Dispose();
                }
                base.Dispose(disposing);
            }
        }
    }
}
