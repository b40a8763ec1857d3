/*
 * Finds the HASP keys that carry matching products and manages which one is the current licence.
 * RefreshLicences asks for license managers, turns each key into a Licence through FindLicenses,
 * and then selects CurrentLicence or finds it again. FindLicenses reads products, features and
 * trial expiry, and for non-trial keys it reads customer data from key memory through ReadMemory.
 * LogIn sets or keeps CurrentLicence, refreshes when needed, calls the licence's own LogIn and
 * returns its Status, where null or empty means success. While logged in, repeated calls within 15
 * minutes reuse the previous result.
 */
using Aladdin.HASP;

using CommonServiceLocator;

using Providers.Files;

using ScageBusinessLibrary.Options;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

using SydeNo.Licence;
using SydeNo.Localisation;
using SydeNo.Logging;

namespace Providers.Licensing;
public class LicenceProvider : ILicenceProvider
{
    public ILicence CurrentLicence { get; set; }
    public List<ILicence> Licences { get; private set; }


    public bool IsLoggedScage
    {
        get
        {
            if (CurrentLicence == null)
                return false;
            return CurrentLicence.IsLoggedScage;
        }
    }


    public bool IsEvaluation
    {
        get
        {
            if (CurrentLicence == null)
                return false;
            return CurrentLicence.IsEvaluation;
        }
    }


    public string Status
    {
        get
        {
            if (CurrentLicence == null)
                return "";
            return CurrentLicence.Status;
        }
    }


    public string CustomerName
    {
        get
        {
            // With no licence selected, each relay property returns a fallback value instead of
            // throwing.
            if (CurrentLicence == null)
                return "-";
            // Evaluation licences show a localised label instead of the stored customer name.
            if (CurrentLicence.IsEvaluation)
                return LocalizationProvider.Get("Evaluation");
            return CurrentLicence.CustomerName;
        }
    }

    public string ExpirationDate
    {
        get
        {
            if (CurrentLicence == null)
                return "";
            // Years from 2030 on are shown as an empty string. Earlier dates use the "y"
            // year-month pattern, for example "March 2025" in en-US.
            if (CurrentLicence.ExpirationDate.Year < 2030)
                return CurrentLicence.ExpirationDate.ToString("y", CultureInfo.CurrentCulture);
            else return "";
        }
    }

    /// <summary>
    /// The cached result is reused only while the licence is logged in and the last attempt is
    /// newer than this interval.
    /// </summary>
    private static readonly TimeSpan LoginThrottleInterval = TimeSpan.FromMinutes(15);
    private DateTime _lastLoginTime = DateTime.MinValue;
    private string _lastLoginError;

    public string LogIn(ILicence licence = null)
    {
        // If already logged in and no new licence requested, return quickly
        if (IsLoggedScage && (licence == null || CurrentLicence == null || licence.KeyId == CurrentLicence.KeyId))
        {
            // Suppose a login at 10:00 stored its result and the key is still logged in. A call at
            // 10:10 that passes no licence, or one with the same KeyId, returns that result
            // without touching the key. A call at 10:20 runs the full login.
            if (DateTime.Now - _lastLoginTime < LoginThrottleInterval && CurrentLicence != null)
                return _lastLoginError;
        }

        string error;
        var logger = ServiceLocator.Current.GetInstance<ILoggerService>();
        if (licence != null)
        {
            // Switching to another key logs out the old one first. Passing the same KeyId keeps
            // its session.
            if (licence.KeyId != CurrentLicence?.KeyId)
                CurrentLicence?.LogOut();
            CurrentLicence = licence;
        }

        // With no licence chosen, RefreshLicences is what selects one. If it finds none, the error
        // is cached like any other result.
        if (CurrentLicence == null)
        {
            RefreshLicences(out error);
            if (!string.IsNullOrEmpty(error))
            {
                logger.Error("Error refreshing licences 1 : " + error);
                _lastLoginError = error;
                _lastLoginTime = DateTime.Now;
                return error;
            }
        }

        // A false result means the existing session failed revalidation. Clearing CurrentLicence
        // makes RefreshLicences run its selection branch again.
        if (CurrentLicence != null && !CurrentLicence.LogIn())
        {
            CurrentLicence = null;
            RefreshLicences(out error);
            if (!string.IsNullOrEmpty(error))
            {
                logger.Error("Error refreshing licences 2 : " + error);
                _lastLoginError = error;
                _lastLoginTime = DateTime.Now;
                return error;
            }
        }

        // This is null when no licence could be selected, which the check below treats as success.
        var localerror = CurrentLicence?.Status;
        if (string.IsNullOrEmpty(localerror))
            logger.Info("Status of login : Success");
        else
            logger.Error("Status of login : " + localerror);

        // The result is cached so the throttle check at the top can return it.
        _lastLoginError = localerror;
        _lastLoginTime = DateTime.Now;
        return localerror;
    }

    public void LogOut()
    {
        CurrentLicence?.LogOut();
        // Force next login to re-evaluate
        _lastLoginTime = DateTime.MinValue;
    }

    public void RefreshLicences(out string error)
    {
        var logger = ServiceLocator.Current.GetInstance<ILoggerService>();
        // The list is rebuilt on every call, so keys that disappeared are dropped. CurrentLicence
        // is resolved against the new list at the end.
        Licences = new List<ILicence>();
        string resultString = string.Empty;

        try
        {
            // First pass: an empty scope with a format that lists each license manager's hostname,
            // ip and is_embedded_lm.
            var scope = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                            $"<haspscope/>";

            var format = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
            $"<haspformat  root=\"hasp_info\">" +
            $"  <license_manager>" +
            $"    <element name=\"hostname\" />" +
            $"    <element name=\"ip\" />" +
            $"    <element name=\"is_embedded_lm\" />" +
            $"  </license_manager>" +
            $" </haspformat>";

            var status = Hasp.GetInfo(scope, format, Licence.VendorCode, ref resultString);

            // On failure the method returns before the blind search and the selection, leaving
            // Licences empty and CurrentLicence unchanged.
            if (status != HaspStatus.StatusOk)
            {
                error = $"{status} : {resultString}";
                logger.Error("Cannot get hasp info : " + error);
                return;
            }

            var haspDocument = XDocument.Parse(resultString);
            var server = haspDocument.XPathSelectElement("hasp_info").Elements("license_manager");

            List<Tuple<string, string>> licenceHosts = new List<Tuple<string, string>>();

            foreach (var item in server)
            {
                var host = item.XPathSelectElement("is_embedded_lm");
                // Only managers whose is_embedded_lm is "0" are kept for the per-host search.
                if (host.Value == "0")
                {
                    string hostname = item.XPathSelectElement("hostname").Value;
                    string ip = item.XPathSelectElement("ip").Value;
                    licenceHosts.Add(new Tuple<string, string>(hostname, ip));
                }
            }

            error = "";
            foreach (var item in licenceHosts)
            {
                // Each host is searched with a scope limited to its hostname, so the licences
                // found carry that host and ip.
                string scope2 = "<haspscope>" +
$"    <license_manager hostname=\"{item.Item1}\" />" +
$"</haspscope>";
                var lic = FindLicenses(scope2, item, out var returnString);
                error += returnString;
                Licences.AddRange(lic);
            }
        }
        catch (Exception ex)
        {
            // Any exception here replaces the error text and skips the remaining hosts. The blind
            // search below still runs.
            error = $"{ex.Message} : {ex.InnerException}";
            logger.Info($"No licence found with licence_manager {error}");
        }

        try
        {
            string scope = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
            $"<haspscope/>";

            // Second pass: a blind search with an empty scope. HostName and Ip stay null on these
            // licences.
            var lic = FindLicenses(scope, null, out var returnString);
            error += returnString;

            // Keys already found through a host are skipped by KeyId, so the host-tagged entry is
            // kept.
            Licences.AddRange(lic.Where(x => !Licences.Any(y => y.KeyId == x.KeyId)));
        }
        catch (Exception ex)
        {
            error = $"{ex.Message} : {ex.InnerException}";
            logger.Info($"No licence found with blind search {error}");
        }

        if (CurrentLicence == null)
        {
            // The options' SelectedKey is preferred. If that key is an Evaluation licence, any
            // Trial licence replaces it. With no match, the first Trial licence is used, otherwise
            // the first licence. For example, SelectedKey "K1" pointing to an Evaluation key, with
            // a Trial key "K2" present, selects K2.
            IOptionFile options = ServiceLocator.Current.GetInstance<IOptionFile>();

            var lic = Licences.Find(x => x.KeyId == options.SelectedKey);
            if (lic != null)
            {
                if (lic.LicenceType == LicenceTypeEnum.Evaluation)
                {
                    var lic2 = Licences.Find(x => x.LicenceType == LicenceTypeEnum.Trial);
                    if (lic2 != null)
                        CurrentLicence = lic2;
                    else
                        CurrentLicence = lic;
                }
                else
                    CurrentLicence = lic;
            }
            else if (Licences.Count > 0)
            {
                var lic2 = Licences.Find(x => x.LicenceType == LicenceTypeEnum.Trial);
                if (lic2 != null)
                    CurrentLicence = lic2;
                else
                    CurrentLicence = Licences[0];
            }
            else
            {
                logger.Info($"No licence found");
                error = "No licence found";
            }
        }
        else
        {
            // With a current licence, only the entry with the same KeyId is kept. The result is
            // null if that key is gone, which makes the next LogIn select again.
            CurrentLicence = Licences.Find(x => x.KeyId == CurrentLicence.KeyId);
        }
    }

    /// <summary>
    /// Each hasp element becomes a Licence, and it is returned only if one of its products passes
    /// IsProductScage. The out error is empty on every return path.
    /// </summary>
    private List<ILicence> FindLicenses(string scope, Tuple<string, string> licenceHost, out string error)
    {
        List<ILicence> ret = new List<ILicence>();
        string resultString = string.Empty;

        string format = "<haspformat root=\"hasp_info\">" +
        "    <hasp>" +
        "        <attribute name=\"id\" />" +
        "        <attribute name=\"type\" />" +
        "        <product>" +
        "            <attribute name=\"id\" />" +
        "            <attribute name=\"name\" />" +
        "            <feature>" +
        "                <attribute name=\"usable\" />" +
        "                <attribute name=\"license\" />" +
        "            </feature>" +
        "        </product>" +
        "    </hasp>" +
        "</haspformat>";

        HaspStatus status = Hasp.GetInfo(scope, format, Licence.VendorCode, ref resultString);

        // An empty scope result and any other failure both yield an empty list.
        if (status == HaspStatus.ScopeResultsEmpty)
        {

            error = "";
            return ret;
        }

        if (status != HaspStatus.StatusOk)
        {
            error = "";
            return ret;
        }

        using (XmlReader reader = XmlReader.Create(new StringReader(resultString)))
        {
            reader.MoveToContent();
            // The root element read here is the hasp_info element that holds the hasp entries.
            XElement root = (XElement)XNode.ReadFrom(reader);

            foreach (var item in root.Elements("hasp"))
            {
                Licence lic = new Licence() { HostName = licenceHost?.Item1, Ip = licenceHost?.Item2 };
                lic.KeyId = item.StringAttributeValue("id");
                lic.KeyType = item.StringAttributeValue("type");
                bool isEvaluation = false;
                foreach (var item1 in item.Elements("product"))
                {
                    string productName = item1.StringAttributeValue("name");
                    string productId = item1.StringAttributeValue("id");

                    // Only matching products are recorded, but the features of every product on
                    // the key are collected.
                    if (IsProductScage(productName, productId))
                    {
                        lic.Products.Add(new Tuple<string, string>(productName, productId));
                    }

                    var features = item1.Elements("feature").ToList();
                    for (int i = 0; i < features.Count; i++)
                    {
                        var itemFeature = features[i];
                        var featureName = itemFeature.StringAttributeValue("name");
                        var featureId = itemFeature.IntAttributeValue("id");

                        // A trial feature marks the key as evaluation. Its expiry is seconds
                        // counted from the base date set below. For example, time_start 1000 and
                        // total_time 500 give 1500 seconds after that base. Without a parsable
                        // time_start, only total_time is added and HasExpirationDate is false. If
                        // several trial features exist, the last one wins.
                        if (itemFeature.StringAttributeValue("license_type") == "trial")
                        {
                            //evaluation licence
                            isEvaluation = true;

                            var expiration = new DateTime(1970, 1, 1);
                            if (int.TryParse(itemFeature.StringAttributeValue("time_start"), out int timeStart))
                            {
                                expiration = expiration.AddSeconds(timeStart + itemFeature.IntAttributeValue("total_time"));
                                lic.HasExpirationDate = true;
                            }
                            else
                            {
                                expiration = expiration.AddSeconds(itemFeature.IntAttributeValue("total_time"));
                                lic.HasExpirationDate = false;
                            }

                            lic.ExpirationDate = expiration;
                        }
                        else
                        {
                            //normal licence

                            using (var hasp = new Hasp(new HaspFeature(featureId)))
                            {
                                string scopeEx = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                                $"<haspscope>" +
                                $"    <hasp id=\"{lic.KeyId}\" />" +
                                $"</haspscope>";

                                hasp.Login(Licence.VendorCode, scopeEx);

                                string resultString2 = string.Empty;

                                status = hasp.GetSessionInfo("<haspformat format=\"sessioninfo\"/>", ref resultString2);

                                hasp.Logout();

                                if (status != HaspStatus.StatusOk)
                                {
                                    error = $"{status} : {resultString2}";
                                    continue;
                                }
                            }
                        }
                        lic.Features.Add(featureName);
                    }
                }
                // A key with no trial feature becomes Trial, and its customer name and expiry come
                // from its read-only memory.
                if (isEvaluation)
                {
                    lic.LicenceType = LicenceTypeEnum.Evaluation;
                }
                else
                {
                    lic.LicenceType = LicenceTypeEnum.Trial;

                    Hasp hasp = new Hasp(HaspFeature.Default);


                    string scopeEx = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                    $"<haspscope>" +
                    $"    <hasp id=\"{lic.KeyId}\" />" +
                    $"</haspscope>";

                    hasp.Login(Licence.VendorCode, scopeEx);
                    var memoryError = ReadMemory(hasp, lic);
                    // A memory read failure skips the whole key, so it is never added to the
                    // result.
                    if (memoryError != HaspStatus.StatusOk)
                    {
                        hasp.Logout();
                        error = memoryError.ToString();
                        continue;
                    }
                    hasp.Logout();


                }

                if (lic.Products.Any(x => IsProductScage(x.Item1, x.Item2)))
                {
                    ret.Add(lic);
                }
            }
        }

        error = "";
        return ret;
    }


    private bool IsProductScage(string productName, string productId)
    {
        // A product matches if its name contains "Scage" (case-sensitive) or its id is one of the
        // listed values.
        return productName.Contains("Scage") || productId == "52"
            || productId == "54"
            || productId == "58"
            || productId == "72"
            || productId == "74"
            || productId == "75"
            || productId == "100";
    }

    private HaspStatus ReadMemory(Hasp haspObject, ILicence licence)
    {
        // Reads 48 bytes, decodes them as ISO-8859-1, turns null padding into spaces, trims the
        // text and splits it on ';'.
        var hFile = haspObject.GetFile(HaspFileId.ReadOnly);

        var status = HaspStatus.StatusOk;

        byte[] bufMem = new byte[48];

        if ((status = hFile.Read(bufMem, 0, bufMem.Length)) != HaspStatus.StatusOk)
        {
            return status;
        }
        else
        {
            string fullInfo = System.Text.Encoding.GetEncoding("ISO-8859-1").
                                            GetString(bufMem).Replace('\0', ' ').Trim();


            string[] words = fullInfo.Substring(0, fullInfo.Length).Split(';');


            // With one word it becomes the name. With two words they are joined by a space. With
            // three, the third word gives MMYY: "0325" gives month 3, year 2000 + 25 and the last
            // day of that month. With more words, nothing is set and StatusOk is still returned.
            switch (words.Length)
            {
                case 1:
                    licence.CustomerName = words[0].Replace('\0', ' ').Trim();
                    licence.HasExpirationDate = false;
                    break;
                case 2:
                    licence.CustomerName = words[0].Replace('\0', ' ').Trim() + " " + words[1].Replace('\0', ' ').Trim();
                    licence.HasExpirationDate = false;
                    break;
                case 3:
                    licence.CustomerName = words[0].Replace('\0', ' ').Trim() + " " + words[1].Replace('\0', ' ').Trim();

                    // Convert.ToInt32 throws if the third word is shorter than four characters or
                    // not numeric. The exception is caught by the try blocks in RefreshLicences.
                    int month = Convert.ToInt32(words[2].Substring(0, 2));
                    int year = 2000 + Convert.ToInt32(words[2].Substring(2, 2));

                    licence.ExpirationDate = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                    licence.HasExpirationDate = true;
                    break;
            }
        }

        return status;
    }
}
