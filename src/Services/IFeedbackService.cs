using System;
using System.Threading.Tasks;
using OmenFeedback.Enums;
using OmenFeedback.Models;

namespace OmenFeedback.Services
{
    public interface IFeedbackService
    {
        /// <summary>
        /// Chooses the server stack that the feedback goes to; null or empty keeps the current one.
        /// </summary>
        void SetStack(string stack);

        /// <summary>
        /// Sends the form, reporting each step and then Success or Error to the callback.
        /// </summary>
        Task SendFeedbackAsync(FeedbackForm feedbackForm, Action<FeedbackStatus> callback);
    }
}
