using Hasp4Krea;
using QuaviFen;
using Hasp4KRea.Connectors;

namespace KreaV6Provider.Krea
{
    class ProtectionHelper
    {
        /// <summary>
        /// Permet d'accédé à les fonctions de protection
        /// </summary>
        /// <returns> </returns>
        public static Hasp4KReaConnect Protection { get; set; }

        public static Hasp4KReaConnect InitProtectKRea()
        {
            return new Hasp4KReaConnect();
        }

        /// <summary>
        /// Initialisation de la protection à l'ouverture du programme.
        /// </summary>
        /// <returns></returns>
        public static bool ConnectProtectionKRea()
        {
            // Tries a local key first and only on failure tries one over the network.
            bool status = Protection.LogINLegacy(ModeConnexion.Monoposte, ScopeConnexion.LocalOnly);

            //Si echec sur le poste actuel, et que protection hasp, on test via le réseau
            if (!status)
            {
                //on test sur le serveur
                status = Protection.LogINLegacy(ModeConnexion.Reseaux, ScopeConnexion.RemoteOnly);
            }
            return status;
        }
    }
}
