using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using QuaviFen;
using Path = System.IO.Path;
using Debug = System.Diagnostics.Debug;

namespace KreaV6Provider.Krea
{
    class ProjectHelper
    {
        /// <summary>
        /// Shared by the upgrade helpers below, so loads must not run at the same time.
        /// </summary>
        private static Project _project;

        #region Chargement d'un projet

        /// <summary>
        /// Charge un projet Krea
        /// </summary>
        /// <param name="filePath">Fichier du projet</param>
        /// <returns>Project si c'est OK, sinon null</returns>
        public static Project LoadProject(string filePath)
        {
            if (filePath == null) return null;
            if (!File.Exists(filePath)) return null;

            // Each step is timed from the previous one and logged at debug level.
            var start = DateTime.Now;
            _project = XmlProjectCodec.LoadFromFile(filePath);
            if (_project == null)
            {
                return null;
            }
            TimeSpan duration = DateTime.Now - start;
            start = DateTime.Now;
            Logger.Instance.Log(LogLevel.DEBUG, "Durée FactoryFromFile : " + duration.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));

            // Utilisé uniquement lors d'une migration
            if (Path.GetExtension(filePath).Replace(".", "").ToUpperInvariant() != Configuration.GetProjectFileExtension(filePath))
            {
                //si on a changé le nom on supprime le résultat
                _project.ClearAllResults(true);
            }

            // Must run before the upgrades, which work on the loaded object graph.
            _project.UpdateReferencesAfterProjectLoad();

            duration = DateTime.Now - start;
            start = DateTime.Now;
            Logger.Instance.Log(LogLevel.DEBUG, "Durée UpdateReferencesAfterProjectLoad : " + duration.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));

            // The V2 step only upgrades in memory; the V3 step is the one that may rename and
            // save.
            UpgradeIfV2(filePath);
            duration = DateTime.Now - start;
            start = DateTime.Now;
            Logger.Instance.Log(LogLevel.DEBUG, "Durée UpgradeProject (si pas v4) : " + duration.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));

            UpgradeIfV3(filePath);
            duration = DateTime.Now - start;
            start = DateTime.Now;
            Logger.Instance.Log(LogLevel.DEBUG, "Durée Sauvegarde : " + duration.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));

            // Lors de la migration si on fait un chargement on ne charge pas les résultats
            if (File.Exists(_project.GetResultFilePath()) && _project.ProjectOptions.TypeProjet != QuaviFen.DonneesInitiales.EnumTypeProjet.Migration)
            {
                bool bResultatsOk = new K0Decoder().ChargeResultatsProjet(_project);
                duration = DateTime.Now - start;
                start = DateTime.Now;
                Logger.Instance.Log(LogLevel.DEBUG, "Durée chargement résultats : " + duration.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));

                // Envelopes are built only from results that loaded successfully.
                if (bResultatsOk)
                {
                    _project.CreateEnveloppes();
                    duration = DateTime.Now - start;
                    Logger.Instance.Log(LogLevel.DEBUG, "Durée calcul enveloppes : " + duration.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
                }
            }

            return _project;
        }

        /// <summary>
        /// Si le fichier est en version 3, on met à niveau
        /// </summary>
        /// <param name="filePath">Chemin du fichier</param>
        private static void UpgradeIfV3(string filePath)
        {
            //si le fichier est un projet V3, on lance la mise à niveau
            if (Path.GetExtension(filePath).Replace(".", "").ToUpperInvariant() == Configuration.GetV3ProjectFileExtension())
            {
                ProjectUpgrader.UpgradeProject(_project);
                // Changes only the extension, so the upgraded project is saved beside the V3 file
                // rather than over it.
                string strNewFileName = Tools.GetFilePathWithoutExtension(filePath) + "." + Configuration.GetProjectFileExtension();
                _project.ProjectFilePath = strNewFileName;

                //on Save au format Karea
                _project.Save();
            }
            //si le fichier projet n'est pas une migration V2, on compare le nom demandé à charger avec le nom du fichier du projet
            else if (Path.GetExtension(filePath).Replace(".", "").ToUpperInvariant() != Configuration.GetOldProjectFileExtension())
            {
                // Keeps the stored path in step with the real file name and saves at once, so
                // opening a renamed file rewrites it.
                if (_project.ProjectFilePath != filePath) //dans le cas d'un renommage par l'explorateur et pas par sauvegarder sous !
                {
                    _project.ProjectFilePath = filePath;
                    _project.Save();
                }
            }
        }

        private static void UpgradeIfV2(string filePath)
        {
            if (Path.GetExtension(filePath).Replace(".", "").ToUpperInvariant() == Configuration.GetOldProjectFileExtension())
            {
                ProjectUpgrader.UpgradeProject(_project);
            }
        }


        #endregion
    }
}
