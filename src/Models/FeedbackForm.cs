using System.Collections.Generic;
using OmenFeedback.Enums;

namespace OmenFeedback.Models
{
    /// <summary>
    /// What is sent to the feedback server. Files holds full paths.
    /// </summary>
    public class FeedbackForm
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Comment { get; set; }
        public FeedbackType Type { get; set; }
        public ICollection<string> Files { get; set; }
        public bool AttachLogs { get; set; }
        public string Stack { get; set; }
        public string Version { get; set; }
    }
}
