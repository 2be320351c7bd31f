/*
 * Builds a multipart form from the feedback's fields, its files and, if asked, a zip of the log
 * folder, posts it to <base>/<stack>/feedback, and reports progress to the caller's callback. Any
 * failure, from reading the configuration to the response status, ends in a single Error report.
 * After a successful post, ReportSubmitted and WaitingUI come before a pause and then Success.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;
using OmenFeedback.Constants;
using OmenFeedback.Enums;
using OmenFeedback.Models;

namespace OmenFeedback.Services
{
    /// <summary>
    /// Uploads the feedback to the server named by OMEN_FEEDBACK_URL, with the logs of OMEN_FEEDBACK_LOGS (else
    /// LocalApplicationData/OmenFeedback/Logs) zipped when asked for.
    /// </summary>
    public class FeedbackService : IFeedbackService
    {
        private static readonly HttpClient _httpClient = new HttpClient();
        private string _stack = "prod";

        public void SetStack(string stack)
        {
            if (!string.IsNullOrEmpty(stack))
            {
                _stack = stack;
            }
        }

        /// <summary>
        /// Reports CollectingLog, UploadingReport, ReportSubmitted, WaitingUI and Success, or Error as soon as
        /// the upload fails. The callbacks come back on the calling thread.
        /// </summary>
        public async Task SendFeedbackAsync(FeedbackForm feedbackForm, Action<FeedbackStatus> callback)
        {
            // Reported before the try, so the caller sees it even when the configuration is
            // missing and Error follows at once.
            callback(FeedbackStatus.CollectingLog);
            try
            {
                string baseUrl = Environment.GetEnvironmentVariable(FeedbackConstants.FeedbackUrlVariable)
                    ?? throw new InvalidOperationException(FeedbackConstants.FeedbackUrlVariable + " is not set");
                string logFolder = Environment.GetEnvironmentVariable(FeedbackConstants.LogsFolderVariable)
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OmenFeedback", "Logs");
                using MultipartFormDataContent content = new MultipartFormDataContent();
                // Null text fields go out as empty strings; the type goes as its enum name, such
                // as "issue".
                content.Add(new StringContent(feedbackForm.Name ?? string.Empty), "name");
                content.Add(new StringContent(feedbackForm.Email ?? string.Empty), "email");
                content.Add(new StringContent(feedbackForm.Type.ToString()), "type");
                content.Add(new StringContent(feedbackForm.Comment ?? string.Empty), "comment");
                content.Add(new StringContent(feedbackForm.Version ?? string.Empty), "version");
                // A null Files collection throws here and ends in Error.
                foreach (string file in feedbackForm.Files)
                {
                    content.Add(new StreamContent(File.OpenRead(file)), "files", Path.GetFileName(file));
                }
                if (feedbackForm.AttachLogs && Directory.Exists(logFolder))
                {
                    // The zip is built on a pool thread, and its position is reset so the upload
                    // reads it from the start; when the folder is missing, the form goes without
                    // logs and no error is reported.
                    MemoryStream logs = new MemoryStream();
                    await Task.Run(() => ZipFile.CreateFromDirectory(logFolder, logs));
                    logs.Position = 0;
                    content.Add(new StreamContent(logs), "files", "logs.zip");
                }
                callback(FeedbackStatus.UploadingReport);
                using HttpResponseMessage response = await _httpClient.PostAsync(baseUrl.TrimEnd('/') + "/" + _stack + "/feedback", content);
                // A non-success status throws, and the catch turns that into Error.
                response.EnsureSuccessStatusCode();
            }
            catch (Exception)
            {
                callback(FeedbackStatus.Error);
                return;
            }
            callback(FeedbackStatus.ReportSubmitted);
            callback(FeedbackStatus.WaitingUI);
            await Task.Delay(FeedbackConstants.WaitingUIDelay);
            callback(FeedbackStatus.Success);
        }
    }
}
