/*
 * Picks a Krea reader from the phase file's extension and forwards every interface call to it. A
 * static constructor first preloads two assemblies from the versioned folders "KreaV5" and
 * "KreaV6". It also hooks assembly resolution for the whole AppDomain, so a request for either
 * assembly gets the copy from the folder matching the requested version or the calling assembly.
 * This static setup runs once per AppDomain, when the class is first used.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using ScageBusinessLibrary.GenericProviders;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using UnitsNet;

namespace Providers
{
    public class KreaPhasageInfosProvider : IPhasagesInfosProvider
    {
        private readonly IPhasagesInfosProvider _kReaProvider;
        /// <summary>
        /// Keys are "folder/name", for example "KreaV6/QuaviFen". The static constructor fills them
        /// once, and the resolve handler only reads them.
        /// </summary>
        private static readonly Dictionary<string, Assembly> KreaAssemblies;

        static KreaPhasageInfosProvider()
        {
            KreaAssemblies = new Dictionary<string, Assembly>();
            // The handler stays attached for the life of the AppDomain. The static constructor
            // runs once, so it is added only once.
            AppDomain.CurrentDomain.AssemblyResolve += KreaAssemblyResolve;
            LoadIsolatedKreaAssemblies();
        }

        private static void LoadIsolatedKreaAssemblies()
        {
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string[] kreaVersionFolders = { "KreaV5", "KreaV6" };
            string[] assemblyNames = { "QuaviFen", "Hasp4KRea" };

            foreach (var folder in kreaVersionFolders)
            {
                foreach (var name in assemblyNames)
                {
                    var dllPath = Path.Combine(baseDir, folder, name + ".dll");
                    // A missing DLL is skipped without error. The resolver then finds no entry for
                    // that key and returns null.
                    if (File.Exists(dllPath))
                    {
                        // LoadFile loads each path as a separate assembly even when both folders
                        // hold the same name, so the V5 and V6 copies can be loaded side by side.
                        var assembly = Assembly.LoadFile(dllPath);
                        KreaAssemblies[folder + "/" + name] = assembly;
                    }
                }
            }
        }

        /// <summary>
        /// Only requests for QuaviFen and Hasp4KRea are handled. Returning null leaves any other
        /// request to other handlers or to the normal load failure.
        /// </summary>
        private static Assembly KreaAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var requestedName = new AssemblyName(args.Name);
            if (requestedName.Name != "QuaviFen" && requestedName.Name != "Hasp4KRea")
                return null;

            // 1. The assembly version decides the bundle (definitive)
            string targetFolder = null;
            // Example: a requested version 6.2 maps to KreaV6 and 5.0 maps to KreaV5. A 4.x
            // version, or no version at all, falls through to the caller check below.
            if (requestedName.Version != null && requestedName.Version.Major >= 6)
                targetFolder = "KreaV6";
            else if (requestedName.Version != null && requestedName.Version.Major == 5)
                targetFolder = "KreaV5";
            // 2. No usable version: decided by the caller
            else if (args.RequestingAssembly != null)
            {
                // A caller that is itself QuaviFen is routed by its own major version, so its
                // dependencies come from the same folder it was loaded from.
                var caller = args.RequestingAssembly.GetName();
                if (caller.Name == "KreaV6Provider" ||
                    (caller.Name == "QuaviFen" && caller.Version != null && caller.Version.Major >= 6))
                    targetFolder = "KreaV6";
                else if (caller.Name == "KreaV5Provider" ||
                         (caller.Name == "QuaviFen" && caller.Version != null && caller.Version.Major == 5))
                    targetFolder = "KreaV5";
            }

            // Neither the version nor the caller identified a bundle.
            if (targetFolder == null)
                return null;

            Assembly assembly;
            // If the DLL was not found at startup, TryGetValue leaves assembly null, and null is
            // returned.
            KreaAssemblies.TryGetValue(targetFolder + "/" + requestedName.Name, out assembly);
            return assembly;
        }

        public KreaPhasageInfosProvider(IPhaseSource phaseSource)
        {
            PhaseSource = phaseSource;
            // The extension is compared in lower case, so ".K6P" also selects V6. Any other
            // extension falls back to the V4 reader.
            if (Path.GetExtension(phaseSource.KreaPhaseSourceFile).ToLower() == ".k5p")
                _kReaProvider = new KreaV5Provider.KreaPhasageProvider(phaseSource);
            else if (Path.GetExtension(phaseSource.KreaPhaseSourceFile).ToLower() == ".k6p")
                _kReaProvider = new KreaV6Provider.KreaPhasageProvider(phaseSource);
            else
                _kReaProvider = new KreaV4Provider.KreaPhasageProvider(phaseSource);
        }

        public IPhaseSource PhaseSource { get; }

        public bool IsDoubleWall => _kReaProvider.IsDoubleWall;

        public IList<IPhase> ExtractPhases(IPhasage phasage, out bool isDepth)
        {
            return _kReaProvider.ExtractPhases(phasage, out isDepth);
        }

        public IList<ICircularLoadsSection> GetCircularResults(IPhase phase, Length lengthMultiplicator, Length maxStep, out string error, out EnumLimitState limitState)
        {
            return _kReaProvider.GetCircularResults(phase, lengthMultiplicator, maxStep, out error, out limitState);
        }

        public IList<ILoadsSection> GetResults(IPhase phase, Length lengthMultiplicator, out string error, out EnumLimitState limitState)
        {
            return _kReaProvider.GetResults(phase, lengthMultiplicator, out error, out limitState);
        }
    }
}
