using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using OmenFeedback.Constants;

namespace OmenFeedback.Utilities
{
    public static class Extensions
    {
        public static bool IsNotEmpty<T>(this IEnumerable<T> source)
        {
            return source != null && source.Any();
        }

        /// <summary>
        /// Keeps the paths of existing files whose extension is one of ImageAndVideoFileType, in any case.
        /// </summary>
        public static IEnumerable<string> FilterIllegitFiles(this IEnumerable<string> files)
        {
            string[] patterns = FeedbackConstants.ImageAndVideoFileType.Split(';');
            return files.Where(file => File.Exists(file)
                && patterns.Contains("*" + Path.GetExtension(file), StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Tells whether the text is an address of the form local@domain.tld.
        /// </summary>
        public static bool IsValidEmail(this string email)
        {
            return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
