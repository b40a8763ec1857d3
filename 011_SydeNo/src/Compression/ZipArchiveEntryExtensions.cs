using System.IO;
using System.IO.Compression;

namespace SydeNo.Compression
{
    /// <summary>
    /// Copies a <see cref="ZipArchiveEntry"/> into a fresh <see cref="MemoryStream"/> positioned at 0,
    /// so callers consistently get an independent seekable stream.
    /// </summary>
    public static class ZipArchiveEntryExtensions
    {
        public static MemoryStream OpenStream(this ZipArchiveEntry entry)
        {
            MemoryStream memoryStream = new MemoryStream();
            // The entry stream is disposed right after copying, so the returned stream does not
            // depend on the archive staying open.
            using (Stream entryStream = entry.Open())
            {
                entryStream.CopyTo(memoryStream);
            }

            // Rewinding is needed because CopyTo leaves the position at the end; callers would
            // otherwise read nothing.
            memoryStream.Position = 0;
            return memoryStream;
        }
    }
}
