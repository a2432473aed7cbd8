namespace RFIDLabel.Utils
{
    /// <summary>
    /// 长度单位换算：1 mm ≈ 3.78 px (96 DPI)
    /// </summary>
    public static class UnitConverter
    {
        /// <summary>毫米转像素</summary>
        public static float MmToPx(float mm, float dpi = 96f)
            => (float)(mm * dpi / 25.4);

        /// <summary>像素转毫米</summary>
        public static float PxToMm(float px, float dpi = 96f)
            => (float)(px * 25.4 / dpi);
    }
}
