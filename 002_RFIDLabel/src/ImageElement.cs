/*
 * Supplies a label element's picture, either decoded from stored Base64 data or loaded per record
 * from a file path held in a database field, and turns it into a print-ready bitmap. GetImage
 * loads and caches the source picture, and GetProcessedImage resamples that picture to a working
 * resolution derived from SizeInMm and then applies the chosen ProcessingMethod: grayscale,
 * threshold, ordered or clustered dithering, error diffusion, or drawn diamond dots. Two cached
 * images are shared state. Property setters dispose and drop one or both caches when an input that
 * affects them changes, and in database mode a change of the document's current record index also
 * invalidates them. Serialize and Deserialize map these settings to and from a JSON object on top
 * of the base element's fields.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

using Color = System.Drawing.Color;

namespace RFIDLabel
{
    /// <summary>
    /// Image-bearing label element. Both images it hands out are cached instances owned by the
    /// element: ClearCache disposes them, so callers must not dispose them or keep them across a
    /// property change or a record change.
    /// </summary>
    public class ImageElement : LabelElement
    {
        /// <summary>
        /// Encoded picture bytes, used only when IsDatabaseLinked is false.
        /// </summary>
        private string _base64Data;
        private bool _isDatabaseLinked = false;
        private string _databaseField;
        private string _imageBaseDirectory;
        /// <summary>
        /// Decoded or file-loaded source picture, a detached Bitmap copy. Null until GetImage
        /// succeeds.
        /// </summary>
        private Image _cachedImage;
        private string _sourcePath;
        /// <summary>
        /// Result of GetProcessedImage. Settings that only affect processing drop just this cache,
        /// while source-related settings drop both caches.
        /// </summary>
        private Image _cachedProcessedImage;
        /// <summary>
        /// Record index whose file filled _cachedImage in database mode. It starts at -1 so the
        /// first database lookup never matches.
        /// </summary>
        private int _lastLoadedRecordIndex = -1;
        private bool _maintainAspectRatio = true;
        /// <summary>
        /// Gray level from 0 to 255 that separates white from foreground in the BlackWhite and
        /// BlackWhiteF modes.
        /// </summary>
        private int _threshold = 128;
        private ImageProcessingenum _processingMethod = ImageProcessingenum.BlackWhite;
        private Color _foreColor = Color.Black;
        /// <summary>
        /// Controls whether background pixels from the threshold modes get alpha 0 instead of
        /// opaque white.
        /// </summary>
        private bool _isBackgroundTransparent = true;

        /// <summary>
        /// Default element is 20 × 20 mm, which at the 300 dpi working resolution becomes
        /// 20·300/MmPerInch pixels per side.
        /// </summary>
        public ImageElement()
        {
            Name = "Image";
            SizeInMm = new SizeF(20f, 20f);
        }

        /// <summary>
        /// Changing the encoded data invalidates both the decoded picture and the processed
        /// picture.
        /// </summary>
        public string Base64Data
        {
            get => _base64Data;
            set {
                if (SetProperty(ref _base64Data, value))
                {
                    ClearCache();
                }
            }
        }

        /// <summary>
        /// The working pixel size of every processing path is derived from this size, so a change
        /// must drop both caches. Assigning an equal size keeps them.
        /// </summary>
        public override SizeF SizeInMm {
            get => base.SizeInMm;
            set
            {
                if (base.SizeInMm != value)
                {
                    base.SizeInMm = value;
                    ClearCache();
                }
            }
        }
        /// <summary>
        /// Disposes the images before dropping them so that GDI+ handles are released now and not
        /// left to finalization. Any reference previously returned by GetImage or GetProcessedImage
        /// becomes unusable afterwards.
        /// </summary>
        private void ClearCache()
        {
            _cachedImage?.Dispose();
            _cachedImage = null;

            _cachedProcessedImage?.Dispose();
            _cachedProcessedImage = null;
        }
        /// <summary>
        /// Switching between static data and database mode changes where the source comes from, so
        /// both caches are rebuilt.
        /// </summary>
        public bool IsDatabaseLinked
        {
            get => _isDatabaseLinked;
            set {
                if (SetProperty(ref _isDatabaseLinked, value)) { ClearCache(); }
            }
        }

        public string DatabaseField
        {
            get => _databaseField;
            set {
                if (SetProperty(ref _databaseField, value)) { ClearCache(); }
            }
        }

        public string ImageBaseDirectory
        {
            get => _imageBaseDirectory;
            set {
                if (SetProperty(ref _imageBaseDirectory, value)) { ClearCache(); }
            }
        }

        /// <summary>
        /// Returns the source picture, or null when there is nothing to load or the load fails. In
        /// database mode the value of DatabaseField for the current record is read as a file path,
        /// relative to ImageBaseDirectory when that is set. In static mode Base64Data is decoded.
        /// In both modes the result is copied into a new Bitmap so that neither the file nor the
        /// stream has to stay open for the returned image to remain valid.
        /// </summary>
        public Image GetImage()
        {
            if (IsDatabaseLinked)
            {
                // 1. 获取当前记录
                int currentIndex = ParentDocument?.CurrentRecordIndex ?? 0;
                // 2. 如果缓存存在且行号没变，直接返回
                if (_cachedImage != null && _lastLoadedRecordIndex == currentIndex)
                {
                    // Cache hit: the same record is still current, so the file is not read again.
                    return _cachedImage;
                }
                // 3. 清除旧缓存，更新记录号
                ClearCache();
                // Recorded before loading, so GetProcessedImage sees this record as loaded even if
                // the load then fails.
                _lastLoadedRecordIndex = currentIndex;
                // 4. 获取路径并加载
                string dbImagePath = "";
                // With no parent document or no field name the path stays empty, and the method
                // returns null after clearing the cache.
                if (ParentDocument != null && !string.IsNullOrEmpty(DatabaseField))
                {
                    dbImagePath = ParentDocument.GetDatabaseValue(DatabaseField, currentIndex);
                }
                if (!string.IsNullOrEmpty(dbImagePath))
                {
                    // Example: with base directory "imgs" and field value "a.png", Path.Combine
                    // yields imgs\a.png. An absolute field value makes Path.Combine ignore the
                    // base directory.
                    string fullPath = string.IsNullOrEmpty(ImageBaseDirectory) ? dbImagePath : Path.Combine(ImageBaseDirectory, dbImagePath);
                    if (File.Exists(fullPath))
                    {
                        try
                        {
                            // Image.FromFile keeps the file locked while the image lives. Copying
                            // into a Bitmap and disposing the temporary image releases the file.
                            using (Image tempImg = Image.FromFile(fullPath))
                            { _cachedImage = new Bitmap(tempImg); }
                        }
                        catch { return null; }
                    }
                }
                // A missing file leaves the cache null, so the next call for the same record tries
                // again.
                return _cachedImage;
            }
            else
            {
                // 静态模式：只有缓存为空且有数据时才加载
                if (_cachedImage == null && !string.IsNullOrEmpty(Base64Data))
                {
                    // Invalid Base64 or undecodable bytes return null and leave the cache empty,
                    // so every later call retries the decode.
                    try
                    {
                        // The temporary image loaded from the stream needs its stream kept open.
                        // The Bitmap copy does not, so both can be disposed at once.
                        using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(Base64Data)))
                        using (Image tempImg = Image.FromStream(ms))
                        { _cachedImage = new Bitmap(tempImg); }
                    }
                    catch { return null; }
                }
                return _cachedImage;
            }
        }
        /// <summary>
        /// Not tied to any cache, because no processing path here reads it.
        /// </summary>
        public override bool MaintainAspectRatio
        {
            get => _maintainAspectRatio;
            set => SetProperty(ref _maintainAspectRatio, value); 
        }

        /// <summary>
        /// Only ApplyThreshold reads this value, so the source picture stays cached when it
        /// changes.
        /// </summary>
        public int Threshold
        {
            get => _threshold;
            set
            {
                if (SetProperty(ref _threshold, value))
                {
                    _cachedProcessedImage?.Dispose();      // 必须清理占位缓存，才能触发预览图刷新
                    _cachedProcessedImage = null; 
                }
            }
        }
        public ImageProcessingenum ProcessingMethod
        {
            get => _processingMethod;
            set
            {
                if (SetProperty(ref _processingMethod, value))
                {
                    _cachedProcessedImage?.Dispose();      // 必须清理占位缓存，才能触发预览图刷新
                    _cachedProcessedImage = null; 
                }
            }
        }
        /// <summary>
        /// The foreground color is written into processed pixels. This setter clears both caches,
        /// so the source picture is also reloaded.
        /// </summary>
        public Color ForeColor
        {
            get => _foreColor;
            set { if (SetProperty(ref _foreColor, value)) { ClearCache(); } }
        }

        /// <summary>
        /// Stored and serialized only. Changing it does not invalidate any cache, and GetImage
        /// never reads it.
        /// </summary>
        public string SourcePath
        {
            get { return this._sourcePath; }
            set { this.SetProperty( ref _sourcePath, value );}
        }
        public bool IsBackgroundTransparent
        {
            get => _isBackgroundTransparent;
            set
            {
                if (SetProperty(ref _isBackgroundTransparent, value))
                {
                    _cachedProcessedImage?.Dispose();
                    _cachedProcessedImage = null; // 必须清理占位缓存，才能触发预览图刷新
                }
            }
        }
        /// <summary>
        /// Produces the bitmap to print or preview. The source is always resampled to a pixel size
        /// computed from SizeInMm at a fixed working dpi: 200 for the 8x8 Bayer and Floyd-Steinberg
        /// modes, 300 for the others. The result is cached until a relevant setting or the current
        /// record changes.
        /// </summary>
        public Image GetProcessedImage()
        {
            // 1. 数据库联动时的缓存行号检查
            if (IsDatabaseLinked)
            {
                // This check has to run before the processed cache is returned. Otherwise a record
                // change would keep serving the previous record's processed image, because only
                // GetImage updates _lastLoadedRecordIndex.
                int currentIndex = ParentDocument?.CurrentRecordIndex ?? 0;
                if (_lastLoadedRecordIndex != currentIndex) { ClearCache(); }
            }
            // 2. 检查二值缓存
            if (_cachedProcessedImage != null) { return _cachedProcessedImage; }
            // 3. 获取原图
            Image original = GetImage();
            // Without a source picture there is nothing to process, and the processed cache stays
            // null.
            if (original == null) return null;
            // --- 进入处理逻辑 ---
            // 临时拷贝一份原图用于像素操作，避免污染原始 _cachedImage
            Bitmap sourceBitmap = new Bitmap(original);
            // Any value not listed, including originalImage, falls back to plain resampling, so
            // the output still matches the element's physical size.
            switch (ProcessingMethod)
            {
                case ImageProcessingenum.Grayscale:
                    _cachedProcessedImage = ApplyHighResGrayscale(sourceBitmap, 300);
                    break;
                case ImageProcessingenum.BlackWhite:
                    _cachedProcessedImage = ApplyHighResThreshold(sourceBitmap, Threshold, false, 300);
                    break;
                case ImageProcessingenum.BlackWhiteF:
                    _cachedProcessedImage = ApplyHighResThreshold(sourceBitmap, Threshold, true, 300);
                    break;
                case ImageProcessingenum.HalfTone:
                    _cachedProcessedImage = ApplyHighResOrderedDithering(sourceBitmap, 4, 300); // 4x4 Bayer
                    break;
                case ImageProcessingenum.HalfToneoptimization:
                    _cachedProcessedImage = ApplyHighResClusteredDithering(sourceBitmap, 4, 300); // 4x4 Clustered
                    break;
                case ImageProcessingenum.HalfTonetexture:
                    _cachedProcessedImage = ApplyAMHalftoning(sourceBitmap); // 调幅网点模拟
                    break;
                case ImageProcessingenum.HalfToneBayer:
                    _cachedProcessedImage = ApplyHighResOrderedDithering(sourceBitmap, 8, 200);
                    break;
                case ImageProcessingenum.HalfToneFloydSteinberg:
                    _cachedProcessedImage = ApplyHighResFloydSteinberg(sourceBitmap, 200);
                    break;
                case ImageProcessingenum.originalImage:
                default:
                    // 关键：处理原图时，也要统一过一遍高清缩放，确保尺寸一致
                    _cachedProcessedImage = ApplyHighResOriginal(sourceBitmap, 300);
                    break;
            }
            // 同样的，这个大的临时 sourceBitmap 也是原图的副本，处理完就释放
            if (_cachedProcessedImage != sourceBitmap)
            {
                // Each helper builds its own result, and the working copy is disposed here. The
                // identity check guards against disposing the bitmap that has just become the
                // cache.
                sourceBitmap.Dispose();
            }

            // The returned instance is the cache itself. See ClearCache for its lifetime.
            return _cachedProcessedImage;
        }
        /// <summary>
        /// Resamples with bicubic interpolation to the element's size at workingDpi, with no tonal
        /// change. The drawn image keeps its own transparency on a new bitmap of the default 32-bit
        /// ARGB format.
        /// </summary>
        private Bitmap ApplyHighResOriginal(Bitmap source, float workingDpi)
        {
            // Millimetres to pixels: mm × dpi ÷ MmPerInch, truncated by the int cast. A width that
            // works out to 236.9 becomes 236.
            int w = (int)(SizeInMm.Width * workingDpi / LabelDocument.MmPerInch);
            int h = (int)(SizeInMm.Height * workingDpi / LabelDocument.MmPerInch);
            // A zero or negative element size cannot form a bitmap, so an unscaled copy of the
            // source is returned instead.
            if (w <= 0 || h <= 0) return new Bitmap(source);
            Bitmap highResOriginal = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(highResOriginal))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(source, 0, 0, w, h);
            }
            return highResOriginal;
        }
        /// <summary>
        /// Resamples to the working size first so that the dot cells are sized in
        /// printer-resolution pixels and not in source pixels, then discards the intermediate
        /// bitmap.
        /// </summary>
        private Bitmap ApplyHighResClusteredDithering(Bitmap source, int matrixSize, float workingDpi)
        {
            int w = (int)(SizeInMm.Width * workingDpi / LabelDocument.MmPerInch);
            int h = (int)(SizeInMm.Height * workingDpi / LabelDocument.MmPerInch);
            if (w <= 0 || h <= 0) return new Bitmap(source);
            Bitmap highResSource = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(highResSource))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(source, 0, 0, w, h);
            }
            Bitmap result = ApplyClusteredDithering(highResSource, matrixSize);
            highResSource.Dispose();
            return result;
        }
        /// <summary>
        /// Ordered dithering with a clustered threshold matrix: low ranks sit in the middle of each
        /// tile, so darker areas grow as solid dots from the centre outward. Any size other than 4
        /// is replaced by the 6x6 matrix. The output is opaque black and white, and source alpha is
        /// ignored.
        /// </summary>
        private Bitmap ApplyClusteredDithering(Bitmap source, int size)
        {
            int[,] matrix;
            if (size == 4)
            {
                // 标准 4x4 点团矩阵：中心聚集，半调效果最明显
                matrix = new int[,]
                {
                    { 12,  5,  6, 13},
                    {  4,  0,  1,  7},
                    { 11,  3,  2,  8},
                    { 15, 10,  9, 14}
                };
            }
            else
            {
                // The size variable has to match the chosen matrix, because it drives both the
                // threshold scale and the tile indexing below.
                size = 6;
                matrix = new int[,]
                {
                    { 34, 29, 21, 22, 30, 35 },
                    { 28, 14,  9, 10, 15, 31 },
                    { 20,  8,  2,  3, 11, 23 },
                    { 19,  7,  1,  0,  4, 12 },
                    { 27, 13,  6,  5, 16, 24 },
                    { 33, 26, 18, 17, 25, 32 }
                };
            }

            int width = source.Width;
            int height = source.Height;
            // Each rank r becomes the threshold r ÷ size² × 255. For size 4, rank 8 gives 8/16·255
            // = 127.5, truncated to 127, and rank 0 gives 0, so such a position is white at every
            // gray level.
            float scale = (float)(size * size);

            // 将矩阵索引转换为 0-255 的阈值表
            int[,] threshMap = new int[size, size];
            // The thresholds are stored as threshMap[x, y] and read back below with the same [x %
            // size, y % size] order.
            for (int y = 0; y < size; y++)
                for (int x = 0; x < size; x++)
                    threshMap[x, y] = (int)((matrix[y, x] / scale) * 255);

            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData srcData = source.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData destData = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

            try
            {
                int bytes = Math.Abs(srcData.Stride) * height;
                byte[] sourceBuffer = new byte[bytes];
                byte[] destBuffer = new byte[bytes];
                Marshal.Copy(srcData.Scan0, sourceBuffer, 0, bytes);

                for (int y = 0; y < height; y++)
                {
                    // Rows are addressed by Stride, the locked row length in bytes, and each pixel
                    // takes 4 bytes in B, G, R, A order.
                    int rowOffset = y * srcData.Stride;
                    int dy = y % size;
                    for (int x = 0; x < width; x++)
                    {
                        int pos = rowOffset + (x * 4);
                        // Luma weights of 0.3 for R, 0.59 for G and 0.11 for B. Pure red (255, 0,
                        // 0) gives 76, and white gives 255.
                        int gray = (int)(sourceBuffer[pos + 2] * 0.3 + sourceBuffer[pos + 1] * 0.59 + sourceBuffer[pos] * 0.11);

                        // 灰度 >= 阈值则为白
                        byte color = (gray >= threshMap[x % size, dy]) ? (byte)255 : (byte)0;

                        // All three color bytes get the same value, so each pixel is pure black or
                        // pure white. Alpha is forced to opaque.
                        destBuffer[pos] = destBuffer[pos + 1] = destBuffer[pos + 2] = color;
                        destBuffer[pos + 3] = 255;
                    }
                }
                Marshal.Copy(destBuffer, 0, destData.Scan0, bytes);
            }
            finally
            {
                source.UnlockBits(srcData);
                result.UnlockBits(destData);
            }
            return result;
        }
        private Bitmap ApplyHighResGrayscale(Bitmap source, float workingDpi)
        {
            int w = (int)(SizeInMm.Width * workingDpi / LabelDocument.MmPerInch);
            int h = (int)(SizeInMm.Height * workingDpi / LabelDocument.MmPerInch);
            if (w <= 0 || h <= 0) return new Bitmap(source);
            Bitmap highResSource = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(highResSource))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(source, 0, 0, w, h);
            }
            Bitmap result = ApplyGrayscale(highResSource);
            highResSource.Dispose();
            return result;
        }
        /// <summary>
        /// 标准灰度化算法：纯粹去饱和度，不改变黑白对比度
        /// </summary>
        private Bitmap ApplyGrayscale(Bitmap source)
        {
            // Grayscale without any contrast change. Because of the 0.3/0.59/0.11 weights, a mid
            // gray (128, 128, 128) stays 128. The output is fully opaque, so transparent source
            // areas keep whatever color bytes they carry.
            int width = source.Width;
            int height = source.Height;

            // 直接使用 32bppArgb，避开调色板翻转问题
            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);

            BitmapData srcData = source.LockBits(new Rectangle(0, 0, width, height),
                ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData destData = result.LockBits(new Rectangle(0, 0, width, height),
                ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

            try
            {
                int bytes = Math.Abs(srcData.Stride) * height;
                byte[] sourceBuffer = new byte[bytes];
                byte[] destBuffer = new byte[bytes];
                Marshal.Copy(srcData.Scan0, sourceBuffer, 0, bytes);

                // Scanning the buffer linearly in 4-byte steps also visits any row padding. With
                // 32-bit pixels the stride has no padding, so each step lands on a pixel.
                for (int i = 0; i < bytes; i += 4)
                {
                    // 计算标准灰度值
                    byte gray = (byte)(sourceBuffer[i + 2] * 0.3 + sourceBuffer[i + 1] * 0.59 + sourceBuffer[i] * 0.11);

                    // 填充颜色
                    destBuffer[i] = destBuffer[i + 1] = destBuffer[i + 2] = gray;
                    destBuffer[i + 3] = 255; // Alpha 强制不透明
                }
                Marshal.Copy(destBuffer, 0, destData.Scan0, bytes);
            }
            finally
            {
                source.UnlockBits(srcData);
                result.UnlockBits(destData);
            }
            return result;
        }
        /// <summary>
        /// Resamples to the working size and then thresholds, so the edges of the two-tone result
        /// are cut at printer resolution.
        /// </summary>
        private Bitmap ApplyHighResThreshold(Bitmap source, int threshold, bool invert, float workingDpi)
        {
            // 计算工作尺寸 (mm 转 像素)
            int w = (int)(SizeInMm.Width * workingDpi / LabelDocument.MmPerInch);
            int h = (int)(SizeInMm.Height * workingDpi / LabelDocument.MmPerInch);
            if (w <= 0 || h <= 0) return new Bitmap(source);
            Bitmap highResSource = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(highResSource))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(source, 0, 0, w, h);
            }
            Bitmap result = ApplyThreshold(highResSource, threshold, invert);
            highResSource.Dispose();
            return result;
        }
        /// <summary>
        /// Splits pixels into a foreground drawn in ForeColor and a background that is white,
        /// either opaque or fully transparent according to IsBackgroundTransparent. Without invert,
        /// pixels at or above the threshold are background; with invert, pixels below it are.
        /// </summary>
        private Bitmap ApplyThreshold(Bitmap source, int threshold, bool invert)
        {
            int width = source.Width;
            int height = source.Height;
            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb); // 始终使用 Format32bppArgb

            BitmapData srcData = source.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData destData = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

            try
            {
                int bytes = Math.Abs(srcData.Stride) * height;
                byte[] sourceBuffer = new byte[bytes];
                byte[] destBuffer = new byte[bytes];
                Marshal.Copy(srcData.Scan0, sourceBuffer, 0, bytes);

                for (int i = 0; i < bytes; i += 4)
                {
                    // Alpha is read before the gray test because a mostly transparent pixel must
                    // not become ink, however dark its color bytes are.
                    byte alpha = sourceBuffer[i + 3];
                    // 1. 首先提取原始灰度值
                    int gray = (int)(sourceBuffer[i + 2] * 0.3 + sourceBuffer[i + 1] * 0.59 + sourceBuffer[i] * 0.11);

                    // 2. 透明像素直接视为背景
                    bool isBackground = (alpha < 128);

                    // Example with threshold 128: gray 200 is background, and gray 50 is
                    // foreground. With invert set, gray 200 becomes foreground and gray 50 becomes
                    // background. A pixel with alpha below 128 is background in both cases.
                    if (!isBackground) // 只有在不透明部分才应用阈值
                    {
                        bool thresholdResult = (gray >= threshold);
                        if (invert) thresholdResult = !thresholdResult;

                        if (thresholdResult) isBackground = true; 
                    }

                    // 3. 最后确定输出色值
                    if (isBackground)
                    {
                        // 背景：白色，按设置决定是否透明
                        destBuffer[i] = 255;
                        destBuffer[i + 1] = 255;
                        destBuffer[i + 2] = 255;
                        // Transparent background lets the label content underneath show through
                        // when the result is drawn.
                        destBuffer[i + 3] = IsBackgroundTransparent ? (byte)0 : (byte)255;
                    }
                    else
                    {
                        // 前景：使用前景色输出
                        destBuffer[i] = ForeColor.B;
                        // The foreground is written as B, G, R to match the in-memory byte order
                        // of 32bpp ARGB, and it is always opaque.
                        destBuffer[i + 1] = ForeColor.G;
                        destBuffer[i + 2] = ForeColor.R;
                        destBuffer[i + 3] = 255;
                    }
                }
                Marshal.Copy(destBuffer, 0, destData.Scan0, bytes);
            }
            finally
            {
                source.UnlockBits(srcData);
                result.UnlockBits(destData);
            }
            return result;
        }

        /// <summary>
        /// Ordered-dither counterpart of ApplyHighResThreshold. Both the matrix size and the
        /// working dpi come from the caller: 4 at 300 dpi, or 8 at 200 dpi.
        /// </summary>
        private Bitmap ApplyHighResOrderedDithering(Bitmap source, int matrixSize, float workingDpi)
        {
            int w = (int)(SizeInMm.Width * workingDpi / LabelDocument.MmPerInch);
            int h = (int)(SizeInMm.Height * workingDpi / LabelDocument.MmPerInch);
            if (w <= 0 || h <= 0) return new Bitmap(source);

            Bitmap highResSource = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(highResSource))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(source, 0, 0, w, h);
            }

            Bitmap result = ApplyOrderedDithering(highResSource, matrixSize);
            highResSource.Dispose();
            return result;
        }
        /// <summary>
        /// Amplitude-modulated halftone. The picture is resampled to 300 dpi and converted to gray
        /// in a single draw, then one black diamond is drawn in each 1 mm cell, with an area
        /// proportional to the cell's average darkness. Unlike the threshold modes, it always uses
        /// black ink on an opaque white background.
        /// </summary>
        private Bitmap ApplyAMHalftoning(Bitmap source)
        {
            float workingDpi = 300f;
            // The working dpi is fixed inside this method and not passed in, so the cell size
            // below depends on the same constant.
            int width = (int)(SizeInMm.Width * workingDpi / LabelDocument.MmPerInch);
            int height = (int)(SizeInMm.Height * workingDpi / LabelDocument.MmPerInch);
            if (width <= 0 || height <= 0) return new Bitmap(source);
            Bitmap highResSource = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(highResSource))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                // Each output channel becomes 0.3·R + 0.59·G + 0.11·B, so all three color bytes of
                // a drawn pixel hold the same gray value. Alpha passes through unchanged.
                ColorMatrix cm = new ColorMatrix(new float[][] {
            new float[] { 0.3f, 0.3f, 0.3f, 0, 0 },
            new float[] { 0.59f, 0.59f, 0.59f, 0, 0 },
            new float[] { 0.11f, 0.11f, 0.11f, 0, 0 },
            new float[] { 0, 0, 0, 1, 0 },
            new float[] { 0, 0, 0, 0, 1 }
        });
                using (ImageAttributes attributes = new ImageAttributes())
                {
                    attributes.SetColorMatrix(cm);
                    g.DrawImage(source, new Rectangle(0, 0, width, height),
                                0, 0, source.Width, source.Height,
                                GraphicsUnit.Pixel, attributes);
                }
            }
            // Flat gray plane indexed by y·width + x. It has no stride padding and exists so the
            // cell loop can read it easily.
            byte[] sourceGray = new byte[width * height];
            BitmapData srcData = highResSource.LockBits(
                new Rectangle(0, 0, width, height),
                ImageLockMode.ReadOnly,
                PixelFormat.Format32bppArgb);

            try
            {
                int stride = srcData.Stride;
                byte[] pixelData = new byte[Math.Abs(stride) * height];
                Marshal.Copy(srcData.Scan0, pixelData, 0, pixelData.Length);

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        // Reads the blue byte, which is enough because the color matrix made B, G
                        // and R equal. Areas that end up uncovered after drawing keep the
                        // transparent-black default of a new bitmap and read as 0, which counts as
                        // full ink.
                        sourceGray[y * width + x] = pixelData[y * stride + x * 4];
                    }
                }
            }
            finally
            {
                highResSource.UnlockBits(srcData);
                highResSource.Dispose();
            }
            // Cell edge in pixels for one millimetre: workingDpi ÷ MmPerInch. This value is
            // usually fractional, so cell origins are kept as floats.
            float cell = (1f * workingDpi) / LabelDocument.MmPerInch;
            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);

            using (Graphics g = Graphics.FromImage(result))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.None;
                using (Brush inkBrush = new SolidBrush(Color.Black))
                {
                    // Cells start at fractional offsets. Each cell averages the whole pixels from
                    // the truncated start up to min(edge, start + cell), so the cells tile without
                    // gaps, and the last row or column may be partial.
                    for (float y = 0; y < height; y += cell)
                    {
                        for (float x = 0; x < width; x += cell)
                        {
                            long graySum = 0;
                            int count = 0;
                            int startY = (int)y;
                            int startX = (int)x;
                            int endY = (int)Math.Min(height, y + cell);
                            int endX = (int)Math.Min(width, x + cell);
                            for (int dy = startY; dy < endY; dy++)
                            {
                                for (int dx = startX; dx < endX; dx++)
                                {
                                    graySum += sourceGray[dy * width + dx];
                                    count++;
                                }
                            }
                            // Guards the division in case a cell's truncated bounds contain no
                            // pixels.
                            if (count == 0) continue;
                            float avgGray = (float)graySum / count;
                            float blackness = (255f - avgGray) / 255f;

                            // Blackness below 0.01, which means an average gray above about 252.4,
                            // draws no dot and leaves paper white.
                            if (blackness < 0.01f) continue;

                            // A diamond with half-diagonal s has area 2s², so s =
                            // √(blackness·cell²/2) makes its area blackness × cell². At 50%
                            // blackness the dot covers half the cell, and at 100% its corners
                            // reach the cell's edge midpoints.
                            float s = (float)(Math.Sqrt(blackness * cell * cell / 2.0));
                            float cx = x + cell / 2;
                            float cy = y + cell / 2;

                            PointF[] diamond = new PointF[]
                            {
                        new PointF(cx, cy - s),
                        new PointF(cx + s, cy),
                        new PointF(cx, cy + s),
                        new PointF(cx - s, cy)
                            };

                            // With SmoothingMode set to None the dots have hard, aliased edges, so
                            // the output remains pure black and white.
                            g.FillPolygon(inkBrush, diamond);
                        }
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Bayer ordered dithering. A size of 8 or 2 picks that matrix, and any other size uses the
        /// 4x4 matrix. Ranks are spread so that neighbouring pixels get distant thresholds, which
        /// gives a fine, even pattern and no clusters. The output is opaque black and white.
        /// </summary>
        private Bitmap ApplyOrderedDithering(Bitmap source, int size)
        {
            int[,] matrix;
            // The 8x8 ranks run from 0 to 63, giving 64 gray steps per tile at the cost of a
            // larger repeating pattern.
            if (size == 8)
            {
                // 8x8 标准矩阵：色调过渡非常平滑自然
                matrix = new int[,]
                {
                    {  0, 32,  8, 40,  2, 34, 10, 42 },
                    { 48, 16, 56, 24, 50, 18, 58, 26 },
                    { 12, 44,  4, 36, 14, 46,  6, 38 },
                    { 60, 28, 52, 20, 62, 30, 54, 22 },
                    {  3, 35, 11, 43,  1, 33,  9, 41 },
                    { 51, 19, 59, 27, 49, 17, 57, 25 },
                    { 15, 47,  7, 39, 13, 45,  5, 37 },
                    { 63, 31, 55, 23, 61, 29, 53, 21 }
                };
            }
            else if (size == 2)
            {
                matrix = new int[,] { { 0, 2 }, { 3, 1 } };
            }
            else
            {
                // The 4x4 ranks run from 0 to 15. Rank r becomes r/16·255, so rank 15 gives 239
                // and gray levels of 239 or above at that position stay white.
                matrix = new int[,] { { 0, 8, 2, 10 }, { 12, 4, 14, 6 }, { 3, 11, 1, 9 }, { 15, 7, 13, 5 } };
            }

            int width = source.Width;
            int height = source.Height;
            float scale = (float)(size * size);

            // 将矩阵索引转换为 0-255 的灰度阈值表
            int[,] threshMap = new int[size, size];
            // This map is built as [y, x] but read below as [x % size, y % size], so each tile
            // uses the matrix in transposed form.
            for (int y = 0; y < size; y++)
                for (int x = 0; x < size; x++)
                    threshMap[y, x] = (int)((matrix[y, x] / scale) * 255);

            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData srcData = source.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData destData = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

            try
            {
                int bytes = Math.Abs(srcData.Stride) * height;
                byte[] sourceBuffer = new byte[bytes];
                byte[] destBuffer = new byte[bytes];
                Marshal.Copy(srcData.Scan0, sourceBuffer, 0, bytes);

                for (int y = 0; y < height; y++)
                {
                    int rowOffset = y * srcData.Stride;
                    int dithY = y % size;
                    for (int x = 0; x < width; x++)
                    {
                        int pos = rowOffset + (x * 4);
                        int gray = (int)(sourceBuffer[pos + 2] * 0.3 + sourceBuffer[pos + 1] * 0.59 + sourceBuffer[pos] * 0.11);

                        // 判定逻辑保持与 Threshold 一致
                        byte color = (gray >= threshMap[x % size, dithY]) ? (byte)255 : (byte)0;

                        // Gray at or above the tile's threshold becomes white. Example with size
                        // 4: gray 100 turns white wherever the threshold is 95 or lower, which is
                        // ranks 0 through 5.
                        destBuffer[pos] = destBuffer[pos + 1] = destBuffer[pos + 2] = color;
                        destBuffer[pos + 3] = 255;
                    }
                }
                Marshal.Copy(destBuffer, 0, destData.Scan0, bytes);
            }
            finally
            {
                source.UnlockBits(srcData);
                result.UnlockBits(destData);
            }
            return result;
        }
        private Bitmap ApplyHighResFloydSteinberg(Bitmap source, float workingDpi)
        {
            int w = (int)(SizeInMm.Width * workingDpi / LabelDocument.MmPerInch);
            int h = (int)(SizeInMm.Height * workingDpi / LabelDocument.MmPerInch);
            if (w <= 0 || h <= 0) return new Bitmap(source);

            Bitmap highResSource = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(highResSource))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(source, 0, 0, w, h); // 物理层面放大
            }

            Bitmap result = ApplyFloydSteinberg(highResSource);
            highResSource.Dispose();
            return result;
        }
        /// <summary>
        /// Floyd-Steinberg error diffusion at a fixed midpoint of 128. Pixels are scanned left to
        /// right and top to bottom, and each one's rounding error is pushed onto neighbours that
        /// have not been visited yet, so local average brightness is preserved. The output is
        /// opaque black and white.
        /// </summary>
        private Bitmap ApplyFloydSteinberg(Bitmap source)
        {
            int width = source.Width;
            int height = source.Height;

            // 1. 将灰度值提取到浮点矩阵中，方便进行扩散计算
            float[,] grayMatrix = new float[width, height];
            // Gray values go into a float matrix because diffused error can push them below 0 or
            // above 255. Byte storage would clip them and lose part of the error.
            BitmapData srcData = source.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                int bytes = Math.Abs(srcData.Stride) * height;
                byte[] buffer = new byte[bytes];
                System.Runtime.InteropServices.Marshal.Copy(srcData.Scan0, buffer, 0, bytes);
                for (int y = 0; y < height; y++)
                {
                    int rowOffset = y * srcData.Stride;
                    for (int x = 0; x < width; x++)
                    {
                        int pos = rowOffset + (x * 4);
                        grayMatrix[x, y] = (buffer[pos + 2] * 0.3f + buffer[pos + 1] * 0.59f + buffer[pos] * 0.11f);
                    }
                }
            }
            finally { source.UnlockBits(srcData); }

            // 2. 准备输出位图
            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData destData = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

            try
            {
                int bytes = Math.Abs(destData.Stride) * height;
                byte[] destBuffer = new byte[bytes];
                // Alpha is set to opaque before the scan, which then writes only the three color
                // bytes of each pixel.
                for (int i = 0; i < bytes; i += 4) destBuffer[i + 3] = 255;

                for (int y = 0; y < height; y++)
                {
                    int rowOffset = y * destData.Stride;
                    for (int x = 0; x < width; x++)
                    {
                        float oldPixel = grayMatrix[x, y];
                        // Example: a stored value of 100 (including error already received)
                        // becomes 0, leaving an error of +100. A value of 200 becomes 255, leaving
                        // an error of −55.
                        float newPixel = oldPixel < 128 ? 0 : 255;

                        int pos = rowOffset + (x * 4);
                        byte color = (byte)newPixel;
                        destBuffer[pos] = destBuffer[pos + 1] = destBuffer[pos + 2] = color;

                        // 3. 计算误差并扩散
                        float error = oldPixel - newPixel;

                        // The weights 7, 3, 5 and 1 sixteenths add up to the whole error. With an
                        // error of 100, the right neighbour gets 43.75, below-left 18.75, below
                        // 31.25 and below-right 6.25. At the image edges the share for a missing
                        // neighbour is dropped.
                        if (x + 1 < width) grayMatrix[x + 1, y] += error * 7 / 16f;
                        if (x - 1 >= 0 && y + 1 < height) grayMatrix[x - 1, y + 1] += error * 3 / 16f;
                        if (y + 1 < height) grayMatrix[x, y + 1] += error * 5 / 16f;
                        if (x + 1 < width && y + 1 < height) grayMatrix[x + 1, y + 1] += error * 1 / 16f;
                    }
                }
                Marshal.Copy(destBuffer, 0, destData.Scan0, bytes);
            }
            finally { result.UnlockBits(destData); }

            return result;
        }

        /// <summary>
        /// Copies the image-specific settings onto the base clone through their setters. The cache
        /// fields are nulled so that the clone loads its own images and does not hold this
        /// element's Image instances, which ClearCache here may dispose.
        /// </summary>
        public override ILabelElement Clone()
        {
            var clone = (ImageElement)base.Clone();
            // The clone's caches are left empty even when this element has loaded images, so the
            // first render of the clone decodes or reads the source again.
            clone._cachedImage = null; // 克隆体强制重新加载
            clone.SourcePath = this.SourcePath;
            clone.ForeColor = this.ForeColor;
            clone.IsBackgroundTransparent = this.IsBackgroundTransparent;
            clone.IsDatabaseLinked = this.IsDatabaseLinked;
            clone.DatabaseField = this.DatabaseField;
            clone.ImageBaseDirectory = this.ImageBaseDirectory;
            clone._cachedProcessedImage = null; // 克隆体强制重新加载
            return clone;
        }
        /// <summary>
        /// Writes this element's settings over the base object, with the Type key set to
        /// ImageElement. ProcessingMethod is stored by name and ForeColor as a signed ARGB integer,
        /// and Deserialize reads both back in those forms.
        /// </summary>
        public override JObject Serialize()
        {
            JObject obj = base.Serialize();
            obj["Type"] = "ImageElement";
            obj["Base64Data"] = Base64Data;
            obj["SourcePath"] = SourcePath;
            obj["FixedSize"] = FixedSize;
            obj["Threshold"] = Threshold;
            obj["ProcessingMethod"] = ProcessingMethod.ToString();
            obj["ForeColor"] = ForeColor.ToArgb();
            obj["IsBackgroundTransparent"] = IsBackgroundTransparent;
            obj["IsDatabaseLinked"] = IsDatabaseLinked;
            obj["DatabaseField"] = DatabaseField;
            obj["ImageBaseDirectory"] = ImageBaseDirectory;
            return obj;
        }

        /// <summary>
        /// Restores settings through the property setters, so each changed value also clears the
        /// caches it affects. Returns false if the base fails or any conversion throws. In the
        /// second case the properties already assigned keep their new values.
        /// </summary>
        public override bool Deserialize(JObject obj)
        {
            // Clearing first ensures no image from the earlier state survives, even if every
            // assigned value turns out equal to the current one and no setter clears anything.
            ClearCache();
            if (!base.Deserialize(obj)) return false;
            try
            {
                Base64Data = obj["Base64Data"]?.ToString();
                SourcePath = obj["SourcePath"]?.ToString();
                // Missing keys fall back to defaults: FixedSize false, Threshold 128 and ForeColor
                // black. IsBackgroundTransparent falls back to false, which is the opposite of a
                // new element's default.
                FixedSize = obj["FixedSize"]?.ToObject<bool>() ?? false;
                Threshold = obj["Threshold"]?.ToObject<int>() ?? 128;
                // --- 解析处理方式 ---
                string methodStr = obj["ProcessingMethod"]?.Value<string>();
                // A missing or unknown method name leaves the current ProcessingMethod in place
                // and does not fail the load.
                if (Enum.TryParse(methodStr, out ImageProcessingenum method))
                {
                    ProcessingMethod = method;
                }
                // --- 解析颜色 ---
                int foreArgb = obj["ForeColor"]?.ToObject<int>() ?? Color.Black.ToArgb();
                ForeColor = Color.FromArgb(foreArgb);
                // A present but non-boolean value throws inside ToObject, and the catch turns that
                // into a false result.
                IsBackgroundTransparent = obj["IsBackgroundTransparent"]?.ToObject<bool>() ?? false;
                IsDatabaseLinked = obj["IsDatabaseLinked"]?.ToObject<bool>() ?? false;
                DatabaseField = obj["DatabaseField"]?.ToString();
                ImageBaseDirectory = obj["ImageBaseDirectory"]?.ToString();
                return true;
            }
            catch { return false; }
        }
    }
}
