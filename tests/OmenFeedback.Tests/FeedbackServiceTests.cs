/*
 * Runs the feedback client against a feedback server started in process, and against a port where
 * nothing listens. Each test points FeedbackService at its target through environment variables
 * and sends one form. It then checks, in order, the statuses the service reported through its
 * callback, and what the server wrote to its store folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using OmenFeedback.Constants;
using OmenFeedback.Enums;
using OmenFeedback.Models;
using OmenFeedback.Services;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace OmenFeedback.Tests
{
    /// <summary>
    /// Both tests set the server's address in the environment, so they stay in one class and run one at a time.
    /// </summary>
    public class FeedbackServiceTests
    {
        /// <summary>
        /// Passes List.Add as the status callback, so the returned list holds each reported status
        /// in the order it was reported.
        /// </summary>
        private static async Task<List<FeedbackStatus>> SendAsync(FeedbackService feedbackService, FeedbackForm feedbackForm)
        {
            List<FeedbackStatus> statuses = new List<FeedbackStatus>();
            await feedbackService.SendFeedbackAsync(feedbackForm, statuses.Add);
            return statuses;
        }

        [Fact]
        public async Task SendUploadsTheFormItsFilesAndTheZippedLogs()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string store = Path.Combine(folder, "store");
            string logs = Directory.CreateDirectory(Path.Combine(folder, "logs")).FullName;
            File.WriteAllText(Path.Combine(logs, "app.log"), "started");
            string[] files = { Path.Combine(folder, "shot.png"), Path.Combine(folder, "clip.mp4") };
            foreach (string file in files)
            {
                File.WriteAllText(file, Path.GetFileName(file));
            }
            // Port 0 lets the system pick a free port, and the server writes each report under the
            // given store folder.
            await using WebApplication server = FeedbackServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0", "--store", store });
            await server.StartAsync();
            // This is read after StartAsync, so the address carries the port that was actually
            // bound.
            Environment.SetEnvironmentVariable(FeedbackConstants.FeedbackUrlVariable, server.Urls.First());
            Environment.SetEnvironmentVariable(FeedbackConstants.LogsFolderVariable, logs);
            FeedbackService feedbackService = new FeedbackService();
            feedbackService.SetStack("stg");
            // The report is expected under the stg folder below, so the later null must leave in
            // place the stack set by the first call.
            feedbackService.SetStack(null);

            List<FeedbackStatus> statuses = await SendAsync(feedbackService, new FeedbackForm
            {
                Name = "Ann", Email = "ann@example.com", Type = FeedbackType.issue, Comment = "It froze",
                Files = files, AttachLogs = true
            });

            // With AttachLogs set, collecting the logs comes before the upload, and Success is the
            // last status.
            Assert.Equal(new[] { FeedbackStatus.CollectingLog, FeedbackStatus.UploadingReport, FeedbackStatus.ReportSubmitted,
                FeedbackStatus.WaitingUI, FeedbackStatus.Success }, statuses);
            string stored = Path.Combine(store, "stg", "1");
            Assert.Contains("comment: It froze", File.ReadAllLines(Path.Combine(stored, "feedback.txt")));
            Assert.Equal("shot.png", File.ReadAllText(Path.Combine(stored, "shot.png")));
            Assert.Equal("clip.mp4", File.ReadAllText(Path.Combine(stored, "clip.mp4")));
            using ZipArchive zip = ZipFile.OpenRead(Path.Combine(stored, "logs.zip"));
            // The logs folder holds one file, and it must sit at the root of the archive, not
            // under a folder name.
            Assert.Equal("app.log", Assert.Single(zip.Entries).FullName);
        }

        [Fact]
        public async Task SendToAnAddressWhereNothingListensEndsInError()
        {
            // Binding to port 0 and stopping at once yields a port that was free and now has no
            // listener, so connecting to it fails.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable(FeedbackConstants.FeedbackUrlVariable, "http://127.0.0.1:" + port);

            List<FeedbackStatus> statuses = await SendAsync(new FeedbackService(), new FeedbackForm { Files = new string[0] });

            // Only the outcome is checked. The statuses before the failure may vary, but Error
            // must come last and Success must not appear.
            Assert.Equal(FeedbackStatus.Error, statuses.Last());
            Assert.DoesNotContain(FeedbackStatus.Success, statuses);
        }
    }
}
