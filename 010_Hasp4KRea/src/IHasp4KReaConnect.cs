using System;
using Hasp4KRea.Connectors;
using System.Collections.Generic;

namespace Hasp4Krea
{
    /// <summary>
    /// Tracks one licence session at a time; a new login closes the previous one.
    /// </summary>
    public interface IHasp4KReaConnect
    {
        AvailableProduct CurrentProduct { get; }
        String CustomerName { get; }
        Boolean IsEvaluation { get; }
        Boolean IsLoggedIn { get; }
        /// <summary>
        /// Tracked apart from IsLoggedIn; LogIN resets it to false.
        /// </summary>
        Boolean IsLoggedInDoubleRideau { get; }
        /// <summary>
        /// Mode dans lequel le connecteur c'est connecter au HASP. Peut être monoposte ou dans le réseau
        /// </summary>
        ModeConnexion ModeDeConnexion { get; }
        SessionInfo SessionInfos { get; }
        /// <summary>
        /// Statut de la dernière opération sur le HASP, vide si elle a réussi
        /// </summary>
        String Status { get; }
        /// <summary>
        /// Return the list of the licensed products available for this user.
        /// </summary>
        List<AvailableProduct> GetAvailableProducts();
        /// <summary>
        /// Returns the month and year in the given culture, or an empty string when the key stored
        /// no expiry date.
        /// </summary>
        String GetExpirationDate(System.Globalization.CultureInfo cultureInfo);
        /// <summary>
        /// Return the expiration date for the logged in product.
        /// </summary>
        DateTime ExpirationDate { get; }

        /// <summary>
        /// Login the application with the provided product info.
        /// </summary>
        bool LogIN(AvailableProduct selectedProduct);

        /// <summary>
        /// Depreciated
        /// </summary>
        bool LogINLegacy(ModeConnexion modeConnexion, ScopeConnexion scope);
        /// <summary>
        /// Generic LOGOUT
        /// </summary>
        void LogOUT();
        /// <summary>
        /// Legacy. Logout the double-sting DLL.
        /// </summary>
        void LogOutDoubleRideau();
        /// <summary>
        /// Legacy. Login the double-string DLL.
        /// </summary>
        Boolean TryLogInDoubleRideau();
    }
}
