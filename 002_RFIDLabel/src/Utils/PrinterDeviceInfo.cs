/*
 * Carries one printer's device path, index, location and name, and ToString renders index 7 as
 * "USB007 (Name)".
 */
using System;
using RFIDLabel.Utils;

namespace RFIDLabel.Utils
{
    /// <summary>
    /// 打印机设备信息
    /// </summary>
    public struct PrinterDeviceInfo
    {
        public string DevicePath;
        public int Index;
        public string Location;
        public string Name;

        public override string ToString() => $"USB{Index:D3} ({Name})";
    }
}
