/*
 * Holds six settable string properties describing a USB device; it has no logic or defaults, so
 * each starts null.
 */
namespace RFIDLabel.Models
{
    public class UsbDeviceInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string DeviceID { get; set; }
        public string PNPDeviceID { get; set; }
        public string Status { get; set; }
        public string Caption { get; set; }
    }
}
