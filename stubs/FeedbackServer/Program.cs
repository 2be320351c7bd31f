// Stand-in for the feedback server, which can't be had here: it stores each feedback it is sent under
// <store>/<stack>/<number>/, the fields in feedback.txt and each file under its name.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace FeedbackServer
{
    public static class Program
    {
        /// <summary>
        /// Builds the server from its arguments: --urls where it listens, --store the folder it stores into.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            WebApplication app = WebApplication.CreateBuilder(args).Build();
            string store = app.Configuration["store"] ?? Path.Combine(Directory.GetCurrentDirectory(), "feedback-store");
            object numbering = new object();
            app.MapPost("/{stack}/feedback", async (string stack, HttpRequest request) =>
            {
                IFormCollection form = await request.ReadFormAsync();
                string folder;
                lock (numbering)
                {
                    string stackFolder = Directory.CreateDirectory(Path.Combine(store, stack)).FullName;
                    folder = Path.Combine(stackFolder, (Directory.GetDirectories(stackFolder).Length + 1).ToString());
                    Directory.CreateDirectory(folder);
                }
                await File.WriteAllLinesAsync(Path.Combine(folder, "feedback.txt"), form.Select(field => field.Key + ": " + field.Value));
                foreach (IFormFile file in form.Files)
                {
                    using FileStream stream = File.Create(Path.Combine(folder, Path.GetFileName(file.FileName)));
                    await file.CopyToAsync(stream);
                }
                Console.WriteLine($"Stored feedback with {form.Files.Count} file(s) in {folder}");
                return Path.GetFileName(folder);
            });
            return app;
        }

        public static void Main(string[] args)
        {
            Build(args).Run();
        }
    }
}
