namespace RFIDLabel
{
    /// <summary>
    /// Application-wide state shared by the print job, the verification window and the dialogs.
    /// </summary>
    public static class Appconfig
    {
        /// <summary>
        /// Status code set by the verification window when, with its duplicate-encoding toggle on,
        /// a tag repeats the previous match; the driverless print job then pauses.
        /// </summary>
        public const int CODE_1112010 = 1112010;

        /// <summary>
        /// Set when the operator cancels the running print job.
        /// </summary>
        public static bool IsCancelled { get; set; }

        /// <summary>
        /// A status reported from outside the printer (for example by tag verification).
        /// </summary>
        public static int PrintStatusCode { get; set; }

        /// <summary>
        /// The culture name of the user interface language.
        /// </summary>
        public static string LocalLanguage { get; set; } = "en-US";
    }
}
