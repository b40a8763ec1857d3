// Stand-in for the outside package Aladdin.HASP (the licence dongle SDK, not served here): the members this code
// calls. It finds no key: every search comes back empty and every login is refused.
namespace Aladdin.HASP
{
    /// <summary>Result of a dongle operation.</summary>
    public enum HaspStatus
    {
        StatusOk = 0,
        HaspNotFound = 7,
        FeatureExpired = 41,
        ScopeResultsEmpty = 50,
        AlreadyLoggedIn = 501,
    }

    /// <summary>Memory files of a key.</summary>
    public enum HaspFileId
    {
        ReadOnly = 0xfff4,
    }

    /// <summary>A licensed feature of a key, by its id.</summary>
    public class HaspFeature
    {
        public HaspFeature(int feature)
        {
        }

        public static HaspFeature Default => new HaspFeature(0);

        public static HaspFeature FromFeature(int feature) => new HaspFeature(feature);
    }

    /// <summary>A memory file of a logged-in key. With no key, nothing can be read.</summary>
    public class HaspFile
    {
        public HaspStatus Read(byte[] buffer, int offset, int length) => HaspStatus.HaspNotFound;
    }

    /// <summary>A session on one feature. No key is ever found, so no login succeeds.</summary>
    public class Hasp : IDisposable
    {
        /// <summary>Format asking for the key information of a session.</summary>
        public const string KeyInfo = "<haspformat format=\"keyinfo\"/>";

        /// <summary>Format asking for the session information.</summary>
        public const string SessionInfo = "<haspformat format=\"sessioninfo\"/>";

        public Hasp(HaspFeature feature)
        {
        }

        public static HaspStatus GetInfo(string scope, string format, string vendorCode, ref string info)
        {
            info = null;
            return HaspStatus.ScopeResultsEmpty;
        }

        public HaspStatus Login(string vendorCode) => HaspStatus.HaspNotFound;

        public HaspStatus Login(string vendorCode, string scope) => HaspStatus.HaspNotFound;

        public bool IsLoggedIn() => false;

        public HaspStatus Logout() => HaspStatus.StatusOk;

        public HaspStatus GetSessionInfo(string format, ref string info)
        {
            info = null;
            return HaspStatus.HaspNotFound;
        }

        public HaspFile GetFile(HaspFileId fileId) => new HaspFile();

        /// <summary>The text held in a memory file; with no key there is none.</summary>
        public string ReadMemory(HaspFileId fileId) => throw new InvalidOperationException(HaspStatus.HaspNotFound.ToString());

        public void Dispose()
        {
        }
    }
}
