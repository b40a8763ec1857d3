// Stand-in for the outside package WPFLocalizeExtension (not served here): the members this code calls, without WPF.
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace WPFLocalizeExtension.Engine
{
    /// <summary>
    /// The current localisation culture and the look-up of "Assembly:Dictionary:Key" in the resources
    /// of that assembly (the dictionary is the .resx name), through a ResourceManager.
    /// </summary>
    public class LocalizeDictionary
    {
        private readonly ConcurrentDictionary<string, ResourceManager> _managers = new ConcurrentDictionary<string, ResourceManager>();
        private CultureInfo _culture = CultureInfo.CurrentUICulture;

        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        /// <summary>When true, setting Culture also sets the current thread's culture and UI culture.</summary>
        public bool SetCurrentThreadCulture { get; set; }

        public CultureInfo Culture
        {
            get => _culture;
            set
            {
                _culture = value ?? CultureInfo.InvariantCulture;
                if (SetCurrentThreadCulture)
                {
                    Thread.CurrentThread.CurrentCulture = _culture;
                    Thread.CurrentThread.CurrentUICulture = _culture;
                }
            }
        }

        /// <summary>
        /// The resource named by "Assembly:Dictionary:Key" in the given culture (the current one when null),
        /// or null when the assembly, dictionary or key does not exist. The target is unused here.
        /// </summary>
        public object GetLocalizedObject(string key, object target, CultureInfo culture)
        {
            var parts = key?.Split(':');
            if (parts is null || parts.Length != 3)
                return null;
            var manager = GetResourceManager(parts[0], parts[1]);
            if (manager is null)
                return null;
            try
            {
                return manager.GetObject(parts[2], culture ?? Culture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        private ResourceManager GetResourceManager(string assemblyName, string dictionary)
        {
            var id = assemblyName + ":" + dictionary;
            if (_managers.TryGetValue(id, out var manager))
                return manager;

            Assembly assembly;
            try
            {
                assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName)
                    ?? Assembly.Load(new AssemblyName(assemblyName));
            }
            catch (IOException)
            {
                return null;
            }

            var suffix = "." + dictionary + ".resources";
            var resourceName = assembly.GetManifestResourceNames()
                .FirstOrDefault(n => n == dictionary + ".resources" || n.EndsWith(suffix, StringComparison.Ordinal));
            if (resourceName is null)
                return null;

            manager = new ResourceManager(resourceName.Substring(0, resourceName.Length - ".resources".Length), assembly);
            return _managers.GetOrAdd(id, manager);
        }
    }
}

namespace WPFLocalizeExtension.Extensions
{
    using WPFLocalizeExtension.Engine;

    public class LocExtension
    {
        /// <summary>The localised value of "Assembly:Dictionary:Key", or default when it is missing or of another type.</summary>
        public static T GetLocalizedValue<T>(string key, object target, System.Globalization.CultureInfo culture)
        {
            return LocalizeDictionary.Instance.GetLocalizedObject(key, target, culture) is T value ? value : default;
        }
    }
}
