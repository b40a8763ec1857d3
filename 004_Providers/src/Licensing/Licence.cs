/*
 * Wraps one HASP key as a licence that can be logged in, revalidated and logged out. The
 * constructor prepares two Hasp handles, one per feature, and LogIn chooses between them by
 * LicenceType. LogIn first revalidates an existing session, then logs in through LogFeature, which
 * records the outcome in Status, where an empty string means success. On success it reads key
 * information into SessionInfos through InitSessionInfo. KeyId must be set before LogIn, because
 * the login scope is built from it.
 */
using Aladdin.HASP;

using System;
using System.Collections.Generic;
using System.Diagnostics;

using CommonServiceLocator;

using SydeNo.Licence;
using SydeNo.Logging;

namespace Providers.Licensing;
public class Licence : ILicence
{
    /// <summary>
    /// Each entry pairs a product name with its product id.
    /// </summary>
    public List<Tuple<string, string>> Products { get; set; } = new List<Tuple<string, string>>();
    public List<string> Features { get; set; } = new List<string>();

    public Licence()
    {
        // Only the handles are created here; no key is contacted until LogIn calls LogFeature.
        MainProgramHaspObject = new Hasp(FeatureModule1);
        MainProgramHaspObjectEvaluation = new Hasp(FeatureModule1Evaluation);
    }

    public string LicenceDescription
    {
        get
        {
            // Each tuple is written with its own ToString and a trailing space, so two products
            // ("A","1") and ("B","2") give "host/key/(A, 1) (B, 2) ".
            string productStr = string.Empty;
            Products.ForEach(product => productStr += $"{product} ");
            return $"{HostName}/{KeyId}/{productStr}";
        }
    }

    public string CustomerName { get; set; }

    public string KeyType { get; set; }
    public string KeyId { get; set; }
    public string HostName { get; set; }
    public string Ip { get; set; }
    public LicenceTypeEnum LicenceType { get; set; }
    public DateTime ExpirationDate { get; set; }
    public bool HasExpirationDate { get; set; }
    public ISessionInfo SessionInfos { get; private set; }

    public object MainProgramHaspObject { get; private set; }
    public object MainProgramHaspObjectEvaluation { get; private set; }
    public string Status { get; private set; }
    public bool IsLoggedScage { get; private set; }

    /// <summary>
    /// Restarted after each successful session check in LogIn.
    /// </summary>
    private readonly Stopwatch _sw = new Stopwatch();

    public bool IsEvaluation
    {
        get
        {
            return LicenceType == LicenceTypeEnum.Evaluation;
        }
    }

    private static readonly HaspFeature FeatureModule1 = HaspFeature.FromFeature(22);
    private static readonly HaspFeature FeatureModule1Evaluation = HaspFeature.FromFeature(42);

    public static string VendorCode =
        "YOUR_HASP_VENDOR_CODE";

    /// <summary>
    /// Login to the main program feature, checking the licence expiration date. Returns false only if an existing session is no longer valid.
    /// </summary>
    public bool LogIn()
    {
        var logger = CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>();
        // An existing session is checked before logging in again. If the check fails, the licence
        // is logged out and false is returned, which is the only path that returns false.
        if (IsLoggedScage)
        {
            Stopwatch swES = Stopwatch.StartNew();
            logger.Info("Start checking session info");
            string res = null;
            // The session is queried on the handle that matches the licence type, the same one
            // LogFeature logged in.
            var status = IsEvaluation ? (MainProgramHaspObjectEvaluation as Hasp).GetSessionInfo(Hasp.SessionInfo, ref res) : (MainProgramHaspObject as Hasp).GetSessionInfo(Hasp.SessionInfo, ref res);
            if (status == HaspStatus.StatusOk)
            {
                _sw.Restart();
                logger.Info($"End checking session info : {swES.ElapsedMilliseconds} ms");
            }
            else
            {
                logger.Info($"End checking session info : {swES.ElapsedMilliseconds} ms with error status {status}");
                IsLoggedScage = false;
                LogOut();
                return false;
            }
        }

        var userLicencesearch = Stopwatch.StartNew();
        logger.Info($"Start checking for licence");

        // Status is cleared so that the result of LogFeature alone decides IsLoggedScage.
        Status = "";

        if (!IsEvaluation)
        {
            LogFeature(MainProgramHaspObject as Hasp);
            IsLoggedScage = Status == "";

            //and check date expiration
            var now = DateTime.Now;
            if (HasExpirationDate)
            {
                // Only the year and month are compared, so a licence expiring in March stays valid
                // for all of March. In April of that year, or in any later year, it counts as
                // expired.
                if ((now.Year == ExpirationDate.Year && now.Month > ExpirationDate.Month) || now.Year > ExpirationDate.Year)
                {
                    // SessionInfos is filled before LogOut, and Status is set afterwards.
                    // IsLoggedScage is then false, so the block further down skips a second
                    // InitSessionInfo.
                    InitSessionInfo();
                    LogOut();
                    Status = HaspStatus.FeatureExpired.ToString();
                }
            }
        }
        else
        {
            LogFeature(MainProgramHaspObjectEvaluation as Hasp);
            IsLoggedScage = Status == "";
        }

        if (IsLoggedScage)
        {
            InitSessionInfo();
        }

        logger.Info($"End checking for licence : {userLicencesearch.ElapsedMilliseconds} ms");
        return true;
    }

    /// <summary>
    /// Log out of all scage features.
    /// </summary>
    public void LogOut()
    {
        // The flag is cleared before the handles are touched, so it stays false even if Logout
        // throws. Nothing is released when no login was recorded.
        bool wasLogged = IsLoggedScage;
        IsLoggedScage = false;
        if (wasLogged)
        {
            try
            {
                if ((MainProgramHaspObject as Hasp).IsLoggedIn())
                {
                    (MainProgramHaspObject as Hasp).Logout();
                }
            }
            catch
            {
            }

            // Each handle has its own try, so an exception on the first still lets the second be
            // logged out.
            try
            {
                if ((MainProgramHaspObjectEvaluation as Hasp).IsLoggedIn())
                {
                    (MainProgramHaspObjectEvaluation as Hasp).Logout();
                }
            }
            catch
            {
            }
        }
    }

    private void InitSessionInfo()
    {
        string resultString = null;
        (MainProgramHaspObject as Hasp).GetSessionInfo(Hasp.KeyInfo, ref resultString);

        // SessionInfos keeps its previous value when the query returns no text.
        if (!string.IsNullOrEmpty(resultString))
        {
            SessionInfos = new SessionInfo(resultString);
        }
    }

    private void LogFeature(Hasp hasp)
    {
        // The scope limits the login to the key whose id is KeyId.
        var scope = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
            $"<haspscope>" +
            $"    <hasp id=\"{KeyId}\" />" +
            $"</haspscope>";

        var status = hasp.Login(VendorCode, scope);

        switch (status)
        {
            case HaspStatus.StatusOk:
            // A handle that is already logged in counts as success, so repeated LogIn calls do not
            // set an error status.
            case HaspStatus.AlreadyLoggedIn:
                Status = "";
                break;
            default:
                Status = status.ToString();
                break;
        }
    }
}
