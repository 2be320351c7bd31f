namespace OmenFeedback.Constants
{
    public static class FeedbackConstants
    {
        public const string Dot = ".";
        public const string DoubleDot = "..";

        /// <summary>
        /// Key of the validation dialog's answer: true to attach logs, false to send without them.
        /// </summary>
        public const string ValidationDialogChoice = "ValidationDialogChoice";

        public const string ImageFileType = "*.png;*.jpg;*.jpeg;*.bmp;*.gif";
        public const string VideoFileType = "*.mp4;*.avi;*.mov;*.wmv";
        public const string ImageAndVideoFileType = ImageFileType + ";" + VideoFileType;

        /// <summary>
        /// The region of OmenFeedbackControl that shows the form, the result screen and the no-network notice.
        /// </summary>
        public const string RegionName = "OmenFeedbackRegion";

        /// <summary>
        /// Environment variable holding the feedback server's base address.
        /// </summary>
        public const string FeedbackUrlVariable = "OMEN_FEEDBACK_URL";

        /// <summary>
        /// Environment variable holding the folder whose logs are attached.
        /// </summary>
        public const string LogsFolderVariable = "OMEN_FEEDBACK_LOGS";

        /// <summary>
        /// Milliseconds between WaitingUI and Success, so that the last step shows.
        /// </summary>
        public const int WaitingUIDelay = 1000;
    }
}
