/*
 * Checks small rules of the client: the close command of the no-network screen, the file filter,
 * the e-mail check and file equality.
 */
using System.IO;
using System.Linq;
using OmenFeedback.Events;
using OmenFeedback.Utilities;
using OmenFeedback.ViewModels;
using Prism.Events;
using Xunit;
using FormFileInfo = OmenFeedback.Models.FileInfo;

namespace OmenFeedback.Tests
{
    public class RuleTests
    {
        [Fact]
        public void NoNetworkCloseAsksTheHostToClose()
        {
            EventAggregator eventAggregator = new EventAggregator();
            string navigation = null;
            // navigation keeps the last value published on NavEvent.
            eventAggregator.GetEvent<NavEvent>().Subscribe(value => navigation = value);

            new NoNetworkControlViewModel(eventAggregator).CloseCommand.Execute(null);

            Assert.Equal("navToClose", navigation);
        }

        [Fact]
        public void FilterIllegitFilesKeepsExistingImagesAndVideosInAnyCase()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            // An upper-case extension, a video and a text file are all written to disk.
            string[] files = new[] { "shot.PNG", "clip.mp4", "notes.txt" }.Select(name => Path.Combine(folder, name)).ToArray();
            foreach (string file in files)
            {
                File.WriteAllText(file, "x");
            }

            // missing.jpg has an accepted extension but no file on disk. It and notes.txt are
            // expected to drop out, and the rest keep their order.
            string[] kept = files.Append(Path.Combine(folder, "missing.jpg")).FilterIllegitFiles().ToArray();

            Assert.Equal(files.Take(2), kept);
        }

        [Fact]
        public void IsValidEmailNeedsAnAtAndADomain()
        {
            Assert.True("ann@example.com".IsValidEmail());
            Assert.False("ann.example.com".IsValidEmail());
            Assert.False("ann@".IsValidEmail());
        }

        [Fact]
        public void FileInfoIsEqualByFullPathIgnoringCase()
        {
            // The same path in different case counts as equal, but the same name in different
            // folders does not.
            Assert.Equal(new FormFileInfo("/tmp/a/Shot.png"), new FormFileInfo("/TMP/A/shot.PNG"));
            Assert.NotEqual(new FormFileInfo("/tmp/a/shot.png"), new FormFileInfo("/tmp/b/shot.png"));
        }
    }
}
