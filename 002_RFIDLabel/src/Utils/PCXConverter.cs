/*
 * Converts a bitmap into a monochrome, 1-bit-per-pixel PCX image with run-length encoding, either
 * to a byte array or to a file. Both public entries hand a stream to WritePcx. WritePcx first
 * reduces any non-1bpp image to black and white through CopyToBpp1. It then writes a 128-byte
 * header and encodes each pixel row separately through EncodeRle.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace RFIDLabel.Utils
{
    /// <summary>
    /// Bitmap → PCX 转换工具
    /// </summary>
    public static class PCXConverter
    {
        /// <summary>
        /// 将 Bitmap 转为 PCX 字节数组（用于 GM 指令上传）
        /// 打印机要求：单色、1bit/像素、水平行程编码
        /// </summary>
        public static byte[] BmpToPcxBytes(Bitmap bmp)
        {
            using var ms = new MemoryStream();
            WritePcx(bmp, ms);
            return ms.ToArray();
        }

        public static void BmpToPcx(string bmpPath, string pcxPath)
        {
            using var bmp = new Bitmap(bmpPath);
            using var fs = new FileStream(pcxPath, FileMode.Create);
            WritePcx(bmp, fs);
        }

        private static void WritePcx(Bitmap bmp, Stream stream)
        {
            // Either branch yields a new bitmap, so disposing src never disposes the caller's bmp.
            using var src = bmp.PixelFormat == PixelFormat.Format1bppIndexed
                ? (Bitmap)bmp.Clone()
                : CopyToBpp1(bmp);

            int width  = src.Width;
            int height = src.Height;

            // PCX 行字节数必须是 2 的倍数
            int bytesPerLine = (width + 7) / 8;
            // Example: width 100 gives (100+7)/8 = 13 bytes, rounded up to 14, and the extra byte
            // is encoded as part of each row.
            if (bytesPerLine % 2 != 0) bytesPerLine++;

            var bw = new BinaryWriter(stream);

            // PCX Version 5 头部
            bw.Write((byte)10);          // Manufacturer
            bw.Write((byte)5);           // Version
            bw.Write((byte)1);           // Encoding: RLE
            bw.Write((byte)1);           // BitsPerPixel
            bw.Write((ushort)0);         // X min
            bw.Write((ushort)0);         // Y min
            bw.Write((ushort)(width - 1)); // XMax
            bw.Write((ushort)(height - 1)); // YMax
            bw.Write((ushort)300);       // HDPI
            bw.Write((ushort)300);       // VDPI
            // 16色调色板（仅前两项：黑、白）
            byte[] palette = new byte[48];
            // Palette entry 0 is black and entry 1 is white, so a cleared bit prints black and a
            // set bit prints white.
            palette[0] = 0; palette[1] = 0; palette[2] = 0;
            palette[3] = 255; palette[4] = 255; palette[5] = 255;
            bw.Write(palette);
            bw.Write((byte)0);           // Reserved
            bw.Write((byte)1);           // Number of color planes
            bw.Write((ushort)bytesPerLine); // BytesPerLine
            bw.Write((ushort)1);         // Color palette type
            // The header fields written so far total 70 bytes, and 58 filler bytes bring the
            // header to 128.
            bw.Write(new byte[58]);      // Filler（保持 128 字节头）

            // 锁定位图数据
            var rect = new Rectangle(0, 0, width, height);
            var bd   = src.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format1bppIndexed);

            try
            {
                byte[] rowBuf = new byte[bytesPerLine];

                for (int y = 0; y < height; y++)
                {
                    // Stride is the padded row length in the locked buffer, so each row is copied
                    // from its own offset.
                    System.Runtime.InteropServices.Marshal.Copy(
                        bd.Scan0 + y * bd.Stride, rowBuf, 0, Math.Min(bd.Stride, bytesPerLine));

                    EncodeRle(rowBuf, bw);
                }
            }
            finally
            {
                src.UnlockBits(bd);
            }
        }

        /// <summary>将非单色 Bitmap 转为 1bppIndexed</summary>
        private static unsafe Bitmap CopyToBpp1(Bitmap source)
        {
            int w = source.Width, h = source.Height;
            var dest = new Bitmap(w, h, PixelFormat.Format1bppIndexed);

            // Locking as 32bppArgb makes each pixel one uint, read below with alpha in the top
            // byte, whatever the source format.
            var srcData  = source.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            var destData = dest.LockBits(new Rectangle(0, 0, w, h),  ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);

            byte* srcRow  = (byte*)(void*)srcData.Scan0;
            byte* destRow = (byte*)(void*)destData.Scan0;

            for (int y = 0; y < h; y++)
            {
                var srcLine  = (uint*)(srcRow  + y * srcData.Stride);
                byte* destLine = destRow + y * destData.Stride;

                for (int x = 0; x < w; x++)
                {
                    uint pixel = srcLine[x];
                    // A pixel less than half opaque is background (white), whatever its RGB.
                    byte a = (byte)((pixel >> 24) & 0xFF);
                    byte r = (byte)((pixel >> 16) & 0xFF);
                    byte g = (byte)((pixel >>  8) & 0xFF);
                    byte b = (byte)( pixel        & 0xFF);

                    // 亮度阈值 128：亮色置位（白），暗色保持 0（黑）
                    bool isBlack = a >= 128 && (0.299 * r + 0.587 * g + 0.114 * b) < 128;
                    if (!isBlack)
                        destLine[x / 8] |= (byte)(0x80 >> (x % 8));
                }
            }

            source.UnlockBits(srcData);
            dest.UnlockBits(destData);
            return dest;
        }

        /// <summary>PCX 行程编码（RLE）</summary>
        private static void EncodeRle(byte[] row, BinaryWriter bw)
        {
            int i = 0;
            while (i < row.Length)
            {
                byte val = row[i];
                int count = 1;
                // Runs stop at 63 because the count occupies the low six bits of a 0xC0 marker
                // byte.
                while (i + count < row.Length && row[i + count] == val && count < 63)
                    count++;

                // A lone byte whose top two bits are set would be read as a marker, so it is
                // written as a run of one: 0xC5 becomes C1 C5.
                if (count > 1 || (val & 0xC0) == 0xC0)
                {
                    bw.Write((byte)(0xC0 | count));
                    bw.Write(val);
                }
                else
                {
                    bw.Write(val);
                }
                i += count;
            }
        }
    }
}
