using Providers;

namespace Tests.Providers;

/// <summary>
/// The recent files of recentfiles.bin in the program folder, as the main page records an
/// open or a save and the welcome page flips a favourite.
/// </summary>
public class RecentFilesTests
{
    [Fact]
    public void OpenedFilesComeFirst_AndFavouritesAreKept()
    {
        var listPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "recentfiles.bin");
        var kept = Path.GetTempFileName();
        var opened = Path.GetTempFileName();
        var gone = Path.Combine(Path.GetTempPath(), $"h004_{Guid.NewGuid():N}.scg");
        // Written before the provider is first used: it reads the list once.
        File.WriteAllLines(listPath, new[] { "*" + kept, gone });
        try
        {
            Assert.Equal(new[] { (kept, true, true), (gone, false, false) },
                RecentFileListProvider.RecentFiles.Select(f => (f.ProjectPath, f.IsFavorite, f.StillExists)));

            RecentFileListProvider.UpdateRencentFiles(opened);
            RecentFileListProvider.UpdateRencentFiles(kept);
            RecentFileListProvider.RecentFiles[2].IsFavorite = true;
            RecentFileListProvider.Save();

            Assert.Equal(new[] { "*" + kept, opened, "*" + gone }, File.ReadAllLines(listPath));
        }
        finally
        {
            File.Delete(listPath);
            File.Delete(kept);
            File.Delete(opened);
        }
    }
}
