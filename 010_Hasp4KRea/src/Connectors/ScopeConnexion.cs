namespace Hasp4KRea.Connectors
{
    /// <summary>
    /// Where LogINLegacy looks for keys. None and any unknown value send no scope, so the library's
    /// default search applies. LocalOnly and RemoteOnly are turned into XML scopes by
    /// GetScopeString.
    /// </summary>
    public enum ScopeConnexion
    {
        /// <summary>
        /// N'envoi aucun scope, par défaut hasp se connecte localement
        /// </summary>
        None,
        /// <summary>
        /// Limit the logon operation to local sentinel keys only. Means to specify "localhost" as the hostname as "//hasp//scope//license_manager//hostname".
        /// </summary>
        LocalOnly,
        /// <summary>
        /// Limit the logon operation to remote network-based sentinel keys only. Means to prepend a tilde under the license_manager element: <haspscope><license_manager hostname="~192.168.0.1"/></haspscope>.
        /// </summary>
        RemoteOnly
    }
}
