using System;
using System.IO;

namespace OmenFeedback.Models
{
    /// <summary>
    /// An attached file. Two are equal when their full paths are, ignoring case, so a file picked twice is
    /// found again.
    /// </summary>
    public class FileInfo
    {
        public FileInfo(string fullPath)
        {
            FullPath = fullPath;
            Name = Path.GetFileName(fullPath);
        }

        public string Name { get; }
        public string FullPath { get; }

        public override bool Equals(object obj)
        {
            return obj is FileInfo other && string.Equals(FullPath, other.FullPath, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(FullPath);
        }
    }
}
