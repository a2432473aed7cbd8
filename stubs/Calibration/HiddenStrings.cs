// STAND-IN, not the program's own code: the calibration tool hides its strings behind numbered
// look-ups. This stand-in does NOT hold or decode them. For each id it returns a token made from
// the id alone ("<id>|<id>"), never the hidden text. The token is usable wherever the code puts a
// string: as a control name and resource key, a separator, a pattern or a file-dialog filter.
// All four names the code uses for the look-up now point at this one class.
namespace dTAca9wpnoQ6gAK728
{
    public static class DGMV4bMhMPCwIDqekF
    {
        public static string JpFhAV4OD2(int id)
        {
            return id + "|" + id;
        }
    }
}
