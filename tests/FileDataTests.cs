/*
 * Tests the static FileData helpers: size text, image detection by extension, display names, and
 * listing a folder's subfolders and files. Each test instance gets its own temporary folder,
 * created in the constructor and deleted recursively in Dispose, so the files a test writes never
 * reach another test.
 */
using System;
using System.IO;
using System.Linq;
using GarviTo.MediaMaster.UI;
using Xunit;

namespace Tests
{
    public class FileDataTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form gives a unique folder name for each instance.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "filedata-" + Guid.NewGuid().ToString("N"));

        public FileDataTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Values of 1024 or less keep bytes, while 1536 truncates to "1kb" and one byte over 5 MiB
        /// gives "5mb". Past terabytes no suffix is written, so "2" is expected.
        /// </summary>
        [Theory]
        [InlineData(0, "0b")]
        [InlineData(1024, "1024b")]
        [InlineData(1536, "1kb")]
        [InlineData(5L * 1024 * 1024 + 1, "5mb")]
        [InlineData(3L * 1024 * 1024 * 1024 * 1024 + 1, "3tb")]
        [InlineData(2L * 1024 * 1024 * 1024 * 1024 * 1024 + 1, "2")]
        public void FileSizeDividesWhileAbove1024(long size, string text)
        {
            Assert.Equal(text, FileData.FileSize(size));
        }

        /// <summary>
        /// Extensions match without regard to case, and a name with no extension is not an image.
        /// </summary>
        [Theory]
        [InlineData("a.png", true)]
        [InlineData("b.JPEG", true)]
        [InlineData("c.Tif", true)]
        [InlineData("d.txt", false)]
        [InlineData("noext", false)]
        public void IsImageGoesByExtension(string name, bool image)
        {
            Assert.Equal(image, FileData.IsImage(name));
        }

        [Fact]
        public void DisplayNameDropsTheExtensionOnRequest()
        {
            // Only the path text is used, so the file need not exist.
            string file = Path.Combine(dir, "pic.png");
            Assert.Equal("pic.png", FileData.FileDisplayName(file, true));
            Assert.Equal("pic", FileData.FileDisplayName(file, false));
        }

        [Fact]
        public void ListingPutsFoldersBeforeFiles()
        {
            File.WriteAllText(Path.Combine(dir, "a.txt"), "x");
            Directory.CreateDirectory(Path.Combine(dir, "z"));
            File.WriteAllText(Path.Combine(dir, "b.png"), "x");
            Directory.CreateDirectory(Path.Combine(dir, "y"));

            // The order inside each group isn't asserted, so names are sorted before comparing.
            FileSystemInfo[] all = FileData.GetFilesAndFolders(dir);
            Assert.Equal(new[] { "y", "z" }, all.Take(2).Select(i => i.Name).OrderBy(n => n));
            Assert.All(all.Take(2), i => Assert.IsType<DirectoryInfo>(i));
            Assert.Equal(new[] { "a.txt", "b.png" }, all.Skip(2).Select(i => i.Name).OrderBy(n => n));
            Assert.Equal(new[] { "y", "z" }, FileData.GetFolders(dir).Select(i => i.Name).OrderBy(n => n));
        }

        [Fact]
        public void MissingFolderListsNothingButGetFoldersThrows()
        {
            string missing = Path.Combine(dir, "missing");
            // A missing folder gives an empty listing from GetFilesAndFolders, while GetFolders
            // throws.
            Assert.Empty(FileData.GetFilesAndFolders(missing));
            Assert.Throws<DirectoryNotFoundException>(() => FileData.GetFolders(missing));
        }
    }
}
