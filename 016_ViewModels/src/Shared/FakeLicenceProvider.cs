/*
 * Licence provider that answers with fixed values and does no real licence work. It reports being
 * logged in to the main product and to module 2, with module 2 not activated and no evaluation
 * licence. Login, logout and refresh calls do nothing and return empty strings.
 */
using System.Collections.Generic;
using SydeNo.Licence;

namespace ViewModels.Shared
{
    public class FakeLicenceProvider : ILicenceProvider
    {
        public string CustomerName { get; }
        public string ExpirationDate { get; }
        public bool IsLoggedModule2 => true;
        public bool IsModule2Activated => false;
        public bool IsLoggedScage => true;
        public ISessionInfo SessionInfos { get; }
        public string Status { get; }
        public bool IsEvaluation => false;
        public ILicence CurrentLicence { get; set; }
        /// <summary>
        /// Each read builds a new empty list, so anything added to the returned list is lost.
        /// </summary>
        public List<ILicence> Licences => new List<ILicence>();
        public string LogIn(ILicence licence)
        {
                        return "";
        }

        public void LogOut()
        {
        }

        public void LogOutModule2()
        {
        }

        public void RefreshLicences(out string error)
        {
            error = "";
        }

        public bool TryLogInModule2()
        {
            return true;
        }
    }
}
