/*
 * Wraps WPFLocalizeExtension: Get looks up strings, ChangeLanguageTo switches the UI language
 * while keeping the number and date culture, and GetCurrentLanguage reports the language part of
 * the current culture.
 */
using CommonServiceLocator;
using System;
using System.Globalization;
using System.Threading;
using SydeNo.Logging;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace SydeNo.Localisation;

public static class LocalizationProvider
{
    internal const string ResourcesAssembly = "Resources";
    internal const string DefaultLanguageValue = "en";

    public static string Get(string key)
    {
        // Key Error is looked up as Resources:Strings:Error.
        string? toReturn = LocExtension.GetLocalizedValue<string>(ResourcesAssembly + ":" + "Strings" + ":" + key, null, null);

        // A missing entry shows as Key: Error rather than null.
        return toReturn ?? $"Key: {key}";
    }

    public static void ChangeLanguageTo(string language)
    {
        // Captured before the switch and put back afterwards, so only the UI culture follows the
        // language.
        var currentCultureInfo = CultureInfo.CurrentCulture;
        ServiceLocator.Current.GetInstance<ILoggerService>().Info("Changing language to " + language);

        try
        {
            // An empty language falls back to the operating system UI culture.
            var culture = string.IsNullOrEmpty(language) ? CultureInfo.InstalledUICulture : new CultureInfo(language, true);
            LocalizeDictionary.Instance.SetCurrentThreadCulture = true;
            LocalizeDictionary.Instance.Culture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = currentCultureInfo;
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("Language changed to " + language);
        }
        catch (ArgumentException) //language not supported
        {
            // CultureNotFoundException derives from ArgumentException, so an unknown name lands
            // here and English is used.
            var culture = new CultureInfo(DefaultLanguageValue);
            LocalizeDictionary.Instance.SetCurrentThreadCulture = true;
            LocalizeDictionary.Instance.Culture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = currentCultureInfo;
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("Cannot change language to " + language + ". Changed to default language en");
        }
    }

    public static string GetCurrentLanguage()
    {
        // fr-FR gives its parent fr; a neutral fr has the invariant parent with an empty name, so
        // fr itself is returned; an empty result falls back to en.
        var language = string.IsNullOrEmpty(LocalizeDictionary.Instance.Culture.Parent.Name) ?
            LocalizeDictionary.Instance.Culture.Name : LocalizeDictionary.Instance.Culture.Parent.Name;
        if (string.IsNullOrEmpty(language))
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("Cannot find current language. Set to en");
            return DefaultLanguageValue;
        }
        ServiceLocator.Current.GetInstance<ILoggerService>().Info("Current language is " + language);
        return language;
    }
}
