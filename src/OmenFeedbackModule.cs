using OmenFeedback.Enums;

namespace OmenFeedback
{
    /// <summary>
    /// The module that the host loads.
    /// </summary>
    public class OmenFeedbackModule
    {
        /// <summary>
        /// How the host started the module; it sets this before showing the control.
        /// </summary>
        public static InitType INIT_TYPE;
    }
}
