/*
 * Holds a license manager's hostname and IP, created by GetAvailableProducts for each non-embedded
 * manager.
 */
using System;
namespace Hasp4Krea
{
    public class LicenseManager
    {
        public string HostName { get; }
        public string Ip { get; }

        public LicenseManager(string hostName, String ip)
        {
            HostName = hostName;
            Ip = ip;
        }
    }
}
