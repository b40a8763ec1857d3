/*
 * Wraps HASP key logins for a main program feature and a second "double rideau" feature, using
 * connectors built by ConnectorFactory for each connection mode. Callers either list candidate
 * keys with GetAvailableProducts and pass one to LogIN, or call LogINLegacy with a mode and scope.
 * Both paths run through the private LogIN, which logs the main feature in, reads the key memory
 * for the customer name and an optional month/year expiry, and loads session info. The outcome of
 * the last operation is carried in the Status string, where empty means success; LogFeature sets
 * it and LogIN and TryLogInDoubleRideau test it. The double rideau login reuses the connector and
 * scope saved by the last LogIN, so it must come after one.
 */
using System;
using Hasp4KRea.Connectors;
using Aladdin.HASP;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Collections.Generic;

namespace Hasp4Krea
{
    public class Hasp4KReaConnect : IHasp4KReaConnect
    {
        /// <summary>
        /// Product ids that GetAvailableProducts keeps; products on a key with any other id are
        /// skipped. KRea_Eval gets special handling there: its feature usable flags are ignored and
        /// its trial timing is read.
        /// </summary>
        private const int KRea_Mono = 0x20;
        private const int KRea_Mono_DR = 0x21;
        private const int KRea_Net = 0x2E;
        private const int KRea_Net_DR = 0x2F;
        private const int KRea_Eval = 0x4C;
        private const int Solnerex_Formation = 0x4B;
        #region "Attributs"
        /// <summary>
        /// Created anew by each private LogIN from ConnectorFactory. It is null until the first
        /// LogIN, so TryLogInDoubleRideau must not be called before one.
        /// </summary>
        private IHasp4KreaConnector _hasp4KreaConnector;
        #endregion
        #region "Propriétés"
        public bool IsLoggedIn { get; private set; }
        public bool IsEvaluation { get; private set; }
        public bool IsLoggedInDoubleRideau { get; private set; }
        public string Status { get; private set; }
        public string CustomerName { get; private set; }
        public ModeConnexion ModeDeConnexion { get; private set; }
        public SessionInfo SessionInfos { get; private set; }
        public AvailableProduct CurrentProduct { get; private set; }
        /// <summary>
        /// Reset to a far-future default at each LogIN and overwritten only when the key memory
        /// holds a third field of at least four characters.
        /// </summary>
        private DateTime _expirationDate;
        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
        }
        /// <summary>
        /// Scope text of the last LogIN, kept so TryLogInDoubleRideau logs the second feature in
        /// against the same keys.
        /// </summary>
        private String _scope;
        #endregion

        /// <summary>
        /// Formats the expiry as a year-month string in the given culture. Any year from 2030 on,
        /// which includes the default set by LogIN, is treated as no expiry and yields an empty
        /// string.
        /// </summary>
        public String GetExpirationDate(System.Globalization.CultureInfo cultureInfo)
        {
            if (_expirationDate.Year < 2030)
            {
                return _expirationDate.ToString("y", cultureInfo);
            }
            else
            {
                return "";
            }
        }

        public void LogOutDoubleRideau()
        {
            // Every failure is swallowed so the flag below is always cleared, even when the
            // connector is still null or the key has gone.
            try
            {
                if (_hasp4KreaConnector.DoubleRideauHaspObject.IsLoggedIn())
                {
                    _hasp4KreaConnector.DoubleRideauHaspObject.Logout();
                }
            }
            catch
            {
                // Ignore toute les erreurs pour s'assurer de deconnecter le programme principal peut importe les erreurs
            }
            IsLoggedInDoubleRideau = false;
        }

        /// <summary>
        /// Logs the second feature in with the vendor code and scope from the last LogIN, and
        /// reports the result through both the return value and IsLoggedInDoubleRideau.
        /// </summary>
        public Boolean TryLogInDoubleRideau()
        {
            LogFeature(_hasp4KreaConnector.DoubleRideauHaspObject, _hasp4KreaConnector.VendorCode, _scope);
            if (String.IsNullOrEmpty(Status))
            {
                IsLoggedInDoubleRideau = true;
            }
            else
            {
                IsLoggedInDoubleRideau = false;
                // The failure text is cleared so Status does not carry a double rideau error into
                // later checks of the main login. The caller learns of the failure only from the
                // false return.
                Status = "";
            }
            return IsLoggedInDoubleRideau;
        }

        /// <summary>
        /// Maps the enum to XML scope text. None and unknown values give an empty string, which
        /// LogFeature takes to mean log in without a scope.
        /// </summary>
        private String GetScopeString(ScopeConnexion scope)
        {
            String result;
            switch (scope)
            {
                case ScopeConnexion.None:
                    result = "";
                    break;
                case ScopeConnexion.LocalOnly:
                    result = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                                  "<haspscope>" +
                                  "    <license_manager hostname=\"localhost\" />" +
                                  "</haspscope>";
                    break;
                case ScopeConnexion.RemoteOnly:
                    // The tilde before localhost is what turns this scope into the remote-only
                    // restriction.
                    result = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                                  "<haspscope>" +
                                  "    <license_manager hostname=\"~localhost\" />" +
                                  "</haspscope>";
                    break;
                default:
                    result = "";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Méthode de connection hérité de l'ancien HASP
        /// </summary>
        public bool LogINLegacy(ModeConnexion modeConnexion, ScopeConnexion scope)
        {
            // The legacy path does not use a selected product, so any product left from an earlier
            // LogIN(AvailableProduct) is dropped.
            CurrentProduct = null;
            String textScope = GetScopeString(scope);
            return LogIN(modeConnexion, textScope, false);
        }

        /// <summary>
        /// Méthode de connection générique.
        /// </summary>
        private Boolean LogIN(ModeConnexion modeConnexion, String scope, Boolean isEvaluation)
        {
            // A new login first ends any current one, because the connector and both HASP objects
            // are about to be replaced.
            if (IsLoggedIn)
            {
                LogOUT();
            }
            _scope = scope;
            // State is reset before connecting so a failed attempt keeps no name, status or double
            // rideau flag from an earlier session. Evaluation logins start with the name
            // "Evaluation", which ReadMemory replaces when the memory splits into one to three
            // fields.
            _expirationDate = new DateTime(2030, 12, 31);
            CustomerName = isEvaluation? "Evaluation" : "";
            IsLoggedInDoubleRideau = false;
            Status = "";
            ModeDeConnexion = modeConnexion;
            _hasp4KreaConnector = ConnectorFactory.GetNewConnector(modeConnexion, isEvaluation);

            // LogFeature reports its outcome only through Status, so the empty-Status test below
            // is the success check.
            LogFeature(_hasp4KreaConnector.MainProgramHaspObject, _hasp4KreaConnector.VendorCode, scope);
            if (String.IsNullOrEmpty(Status))
            {
                IsLoggedIn = true;
                // Loads the customer name and any stored expiry, which the test that follows
                // needs.
                ReadMemory();
                //si la date est dépasser
                DateTime actualDate = DateTime.Now;
                // Expiry is checked by month only. With a stored month 6 of year Y, the login
                // still succeeds through month 6 of Y and is refused from month 7 of Y or in any
                // later year.
                if ((actualDate.Year == _expirationDate.Year && actualDate.Month > _expirationDate.Month) || actualDate.Year > _expirationDate.Year)
                {
                    // Session info is captured before LogOUT, while the key session is still open,
                    // so SessionInfos describes the key even though the login is then refused.
                    // LogOUT also sets IsLoggedIn to false.
                    InitSessionInfo();
                    LogOUT();
                    // Set after LogOUT so the caller sees the expiry code and not an empty status.
                    Status = HaspStatus.FeatureExpired.ToString();
                }

                if (String.IsNullOrEmpty(Status))
                {
                    // Any open double rideau session is closed, so after LogIN the second feature
                    // is logged in only through TryLogInDoubleRideau.
                    if (_hasp4KreaConnector.DoubleRideauHaspObject.IsLoggedIn())
                    {
                        LogOutDoubleRideau();
                    }
                }
                else
                {
                    IsLoggedIn = false;
                }
            }
            else
            {
                IsLoggedIn = false;
            }

            if (IsLoggedIn)
            {
                // Only a fully successful login loads session info here; the expired case already
                // loaded it above.
                InitSessionInfo();
            }

            return IsLoggedIn;
        }

        /// <summary>
        /// Méthode pour se déconnecter du hasp
        /// </summary>
        public void LogOUT()
        {
            // Does nothing unless logged in. The flag is cleared before the calls so it stays
            // false even if both logouts throw.
            if (IsLoggedIn)
            {
                IsLoggedIn = false;
                try
                {
                    if (_hasp4KreaConnector.MainProgramHaspObject.IsLoggedIn())
                    {
                        _hasp4KreaConnector.MainProgramHaspObject.Logout();
                    }
                }
                catch
                {
                    // Ignore toute les erreurs pour s'assurer de deconnecter le double rideau peut importe les erreurs
                }
                // A separate try block lets the double rideau logout run even when the main logout
                // throws.
                try
                {
                    if (_hasp4KreaConnector.DoubleRideauHaspObject.IsLoggedIn())
                    {
                        _hasp4KreaConnector.DoubleRideauHaspObject.Logout();
                    }
                }
                catch
                {
                }
            }
        }

        #region "Methodes privé"
        /// <summary>
        /// Méthode pour logguer une feature
        /// </summary>
        private void LogFeature(Hasp hasp, string vendorCode, string scopeConnexion)
        {
            HaspStatus status = HaspStatus.StatusOk;
            // An empty scope selects the Login overload without scope text, so ScopeConnexion.None
            // uses the library's default key search.
            if (String.IsNullOrEmpty(scopeConnexion))
            {
                status = hasp.Login(vendorCode);
            }
            else
            {
                status = hasp.Login(vendorCode, scopeConnexion);
            }

            // A non-OK code becomes its enum name in Status and success empties it, so Status
            // reflects only the latest login attempt.
            if (status != HaspStatus.StatusOk)
            {
                Status = status.ToString();
            }
            else
            {
                Status = "";
            }
        }

        /// <summary>
        /// Méthode qui lit la memoire du hasp et donne le nom du client.
        /// </summary>
        private void ReadMemory()
        {
            // The memory text is split on ';'. One field is the name, two fields are joined with a
            // space into the name, and with three fields the third may also hold the expiry. Any
            // other field count leaves CustomerName and the expiry as LogIN set them.
            String fullCodeKrea = _hasp4KreaConnector.ReadMemory();
            String[] resultat = fullCodeKrea.Substring(0, fullCodeKrea.Length).Split(';');
            switch (resultat.Length)
            {
                case 1:
                    // NUL padding is turned into spaces and trimmed away, so a field "ABC\0\0"
                    // yields "ABC".
                    CustomerName = resultat[0].Replace('\0', ' ').Trim();
                    break;
                case 2:
                    CustomerName = resultat[0].Replace('\0', ' ').Trim() + " " + resultat[1].Replace('\0', ' ').Trim();
                    break;
                case 3:
                    {
                        CustomerName = resultat[0].Replace('\0', ' ').Trim() + " " + resultat[1].Replace('\0', ' ').Trim();
                        // At least four characters are needed so Substring(2, 2) stays in range; a
                        // shorter third field keeps the default expiry.
                        if (resultat[2].Length > 3)
                        {
                            // The field holds the month, then a two-digit year: "0628" gives month
                            // 6 and year 2000 + 28. Non-digit text makes Convert.ToInt32 throw,
                            // and a month outside 1 to 12 makes the DateTime constructor throw.
                            int month = Convert.ToInt32(resultat[2].Substring(0, 2));
                            int year = 2000 + Convert.ToInt32(resultat[2].Substring(2, 2));
                            _expirationDate = new DateTime(year, month, 1);
                        }
                        break;
                    }
            }
        }

        private void InitSessionInfo()
        {
            string sessionInfoString = null;
            // Asks the main HASP session for its key info. A null result leaves any earlier
            // SessionInfos in place.
            _hasp4KreaConnector.MainProgramHaspObject.GetSessionInfo(Hasp.KeyInfo, ref sessionInfoString);
            if (sessionInfoString != null)
            {
                SessionInfos = new SessionInfo(sessionInfoString);
            }
        }
        #endregion

        /// <summary>
        /// Builds the list with two passes of Hasp.GetInfo. The first pass finds license managers;
        /// the second asks each non-embedded manager for its keys and products. A product is kept
        /// when its id matches one of the constants above and its features are usable.
        /// </summary>
        public List<AvailableProduct> GetAvailableProducts()
        {
            // An empty scope element asks about every reachable license manager. The format
            // requests only each manager's hostname, its ip and whether it is embedded.
            string scope = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                            "<haspscope/>";
            //Information desirées (new String(info)):
            String format = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                            "<haspformat  root=\"hasp_info\">" +
                            "  <license_manager>" +
                            "    <element name=\"hostname\" />" +
                            "    <element name=\"ip\" />" +
                            "    <element name=\"is_embedded_lm\" />" +
                            "  </license_manager> " +
                            "</haspformat>";
            string info = null;
            // This connector is created only for its vendor code and is never logged in.
            IHasp4KreaConnector connector = ConnectorFactory.GetNewConnector(ModeConnexion.KReaLDK, false);
            HaspStatus status = Hasp.GetInfo(scope, format, connector.VendorCode, ref info);
            var listeProduit = new List<AvailableProduct>();
            // A failed first query returns an empty list instead of reporting the status.
            if (status == HaspStatus.StatusOk)
            {
                //onglet: license_manager
                var result = XDocument.Parse(info).XPathSelectElement("hasp_info").Elements("license_manager");

                List<LicenseManager> licenseManagerList = new List<LicenseManager>();
                //Filtre les localhost (si embedded licence manager c'est localhost
                foreach (XElement licenseManagerElement in result)
                {
                    // Only managers whose is_embedded_lm text is exactly "0" are kept for the
                    // per-manager query.
                    if (licenseManagerElement.XPathSelectElement("is_embedded_lm").Value == "0")
                    {
                        string hostName = licenseManagerElement.XPathSelectElement("hostname").Value;
                        string ip = licenseManagerElement.XPathSelectElement("ip").Value;
                        licenseManagerList.Add(new LicenseManager(hostName, ip));
                    }
                }
                
                foreach (LicenseManager licenseManager in licenseManagerList)
                {
                    // Scopes the second query to this manager's hostname, so each listed product
                    // carries the manager it was found through.
                    String scopeLicenseManager = "<haspscope>" +
                                                 "    <license_manager hostname=\"" + licenseManager.HostName + "\" />" +
                                                 "</haspscope>";


                    //Information desirées (new String(info)):
                    String formatHasp = "<haspformat root=\"hasp_info\">" +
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
                    string infoHasp = null;
                    HaspStatus statusHasp = Hasp.GetInfo(scopeLicenseManager, formatHasp, connector.VendorCode, ref infoHasp);
                    if (statusHasp == HaspStatus.StatusOk)
                    {
                        var resultHasp = XDocument.Parse(infoHasp).XPathSelectElement("hasp_info").Elements("hasp");
                        foreach (XElement hasp in resultHasp)
                        {
                            // long.Parse throws on a missing or non-numeric id, and that exception
                            // leaves the whole method.
                            var keyId = long.Parse(hasp.Attribute("id").Value);
                            var keyType = hasp.Attribute("type").Value;
                            foreach (XElement product in hasp.Elements("product"))
                            {
                                var productId = long.Parse(product.Attribute("id").Value);
                                if (productId == KRea_Mono || productId == KRea_Mono_DR || productId == KRea_Net || productId == KRea_Net_DR || productId == KRea_Eval || productId == Solnerex_Formation)
                                { 
                                    var productName = product.Attribute("name").Value;
                                    var featureList = product.Elements("feature");
                                    bool usable = false;
                                    string licensetype = "";
                                    long timeStart = 0;
                                    long totalTime = 0;
                                    // A product is usable only when every feature reports
                                    // usable="true"; the loop stops at the first feature that does
                                    // not. For KRea_Eval that flag is ignored, so any feature
                                    // makes it usable. A product with no features stays unusable
                                    // and is not listed. licensetype ends as the last value read.
                                    foreach (XElement feature in featureList)
                                    {
                                        usable = true;
                                        if ((feature.Attribute("usable").Value != "true") && productId!= KRea_Eval)
                                        {
                                            usable = false;
                                            break;
                                        }
                                        licensetype = feature.Attribute("license_type").Value;

                                        // Trial timing comes from the last trial feature read. An
                                        // "uninitialized" time_start leaves timeStart at 0.
                                        if (productId == KRea_Eval && licensetype == "trial")
                                        {
                                            if (feature.Attribute("time_start").Value != "uninitialized")
                                            {
                                                timeStart = long.Parse(feature.Attribute("time_start").Value);
                                            }
                                            totalTime = long.Parse(feature.Attribute("total_time").Value);
                                        }
                                    }
                                    // Same far-future default as LogIN, replaced only when the key
                                    // memory has a usable third field.
                                    DateTime expirationDateTime = new DateTime(2030, 12, 31);

                                    var expired = false;
                                    String scopeHasp = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                                                        "<haspscope>" +
                                                        "    <hasp id=\"" + keyId.ToString() + "\" />" +
                                                        "</haspscope>";
                                    // Logging into this key id with feature 0 gives access to its
                                    // read-only memory. If that login fails, the product keeps the
                                    // default expiry and is not marked expired.
                                    Hasp hasp2 = new Hasp(HaspFeature.FromFeature(0));// Sert uniquement à lire la memoire
                                    if (hasp2.Login(connector.VendorCode, scopeHasp) == HaspStatus.StatusOk)
                                    {
                                        String fullCodeKrea = hasp2.ReadMemory(HaspFileId.ReadOnly);
                                        String[] resultat = fullCodeKrea.Substring(0, fullCodeKrea.Length).Split(';');
                                        // Parsed as in ReadMemory, but only when the memory splits
                                        // into exactly three fields; the name fields are not used
                                        // here.
                                        if (resultat.Length == 3)
                                        {
                                            if (resultat[2].Length > 3)
                                            {
                                                int month = Convert.ToInt32(resultat[2].Substring(0, 2));
                                                int year = 2000 + Convert.ToInt32(resultat[2].Substring(2, 2));
                                                expirationDateTime = new DateTime(year, month, 1);
                                                //si la date est dépasser
                                                DateTime actualDate = DateTime.Now;
                                                // Same month-only test as LogIN. An expired product
                                                // is still listed, flagged through the expired
                                                // argument.
                                                if ((actualDate.Year == expirationDateTime.Year && actualDate.Month > expirationDateTime.Month) || actualDate.Year > expirationDateTime.Year)
                                                {
                                                    expired = true;
                                                }
                                            }
                                        }
                                    }

                                    if (usable)
                                    {
                                        // Timing values are passed only for a trial evaluation
                                        // product; every other product gets 0 for both.
                                        if (productId == KRea_Eval && licensetype == "trial")
                                        {
                                            listeProduit.Add(new AvailableProduct(keyId, keyType, productId, productName, licenseManager, expirationDateTime, expired, timeStart, totalTime));
                                        }
                                        else
                                        {
                                            listeProduit.Add(new AvailableProduct(keyId, keyType, productId, productName, licenseManager, expirationDateTime, expired, 0, 0));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return listeProduit;
        }

        /// <summary>
        /// The product is recorded before connecting, so CurrentProduct is set even when the login
        /// fails. Both branches scope the login to the product's key id and use the KReaLDK
        /// connector.
        /// </summary>
        public bool LogIN(AvailableProduct selectedProduct)
        {
            CurrentProduct = selectedProduct;
            if(selectedProduct.IsEvaluation)
            {
                String scope = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                               "<haspscope>" +
                               "    <hasp id=\"" + selectedProduct.KeyId.ToString() + "\" />" +
                               "</haspscope>";
                // Evaluation logins start with the "Evaluation" customer name, and IsEvaluation
                // becomes true only if the login succeeds.
                Boolean result = LogIN(ModeConnexion.KReaLDK, scope, true);
                IsEvaluation = result;
                return result;
            }
            else
            {
                IsEvaluation = false;
                String scope = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                               "<haspscope>" +
                               "    <hasp id=\"" + selectedProduct.KeyId.ToString() + "\" />" +
                               "</haspscope>";
                return LogIN(ModeConnexion.KReaLDK, scope, false);
            }
        }
    }
}
