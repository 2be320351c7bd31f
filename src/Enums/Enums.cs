namespace OmenFeedback.Enums
{
    /// <summary>
    /// The kinds of feedback; selectItem is the placeholder that the form shows until a real type is chosen.
    /// </summary>
    public enum FeedbackType
    {
        selectItem,
        issue,
        suggestion
    }

    /// <summary>
    /// The steps of a send, in the order the feedback service reports them, then its outcome.
    /// </summary>
    public enum FeedbackStatus
    {
        CollectingLog,
        UploadingReport,
        ReportSubmitted,
        WaitingUI,
        Success,
        Error
    }

    /// <summary>
    /// How the host started the module; Oasis shows its own thank-you text.
    /// </summary>
    public enum InitType
    {
        Default,
        Oasis
    }
}
