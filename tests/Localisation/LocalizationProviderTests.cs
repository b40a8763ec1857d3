/*
 * Tests LocalizationProvider: Get looks a key up in the Strings resources, and ChangeLanguageTo
 * sets the UI culture those look-ups use, falling back to English for a name it cannot use. The
 * language tests save and restore the dictionary culture and both thread cultures in finally, so
 * the change does not reach other tests.
 */
using System.Globalization;
using SydeNo.Localisation;
using Tests.SydeNo;
using WPFLocalizeExtension.Engine;

namespace Tests.Localisation;

/// <summary>
/// Strings come from the Strings resources of the Resources assembly, and a language
/// change sets the UI culture the look-ups use.
/// </summary>
public class LocalizationProviderTests
{
    [Fact]
    public void Get_ReadsTheResourcesAssembly_AndMarksAMissingKey()
    {
        Assert.Equal(Resources.Strings.UnexpectedErrorOccurred, LocalizationProvider.Get("UnexpectedErrorOccurred"));
        // The resource text comes back with its {0} placeholder left unformatted.
        Assert.Equal("{0} is needed", LocalizationProvider.Get(nameof(Resources.Strings.IsNeededErrorMessage)));
        // An unknown key returns its name after a "Key: " prefix.
        Assert.Equal("Key: NoSuchKeyAnywhere", LocalizationProvider.Get("NoSuchKeyAnywhere"));
    }

    [Fact]
    public void ChangeLanguageTo_SetsUiCultureOnly_AndFallsBackToEnglish()
    {
        // The locator is kept so that the fallback message can be found in its Messages below.
        var locator = TestLocator.Install();
        var dictionaryCulture = LocalizeDictionary.Instance.Culture;
        var culture = CultureInfo.CurrentCulture;
        var uiCulture = CultureInfo.CurrentUICulture;
        try
        {
            LocalizationProvider.ChangeLanguageTo("fr-FR");
            // A regional name such as "fr-FR" is reported as its two-letter language, "fr".
            Assert.Equal("fr", LocalizationProvider.GetCurrentLanguage());
            Assert.Equal("fr-FR", CultureInfo.CurrentUICulture.Name);
            // Number formatting keeps the culture it had before the change.
            Assert.Equal(culture.Name, CultureInfo.CurrentCulture.Name);

            // A name that is no culture leads to the default language "en".
            LocalizationProvider.ChangeLanguageTo("not a language!");
            Assert.Equal("en", LocalizationProvider.GetCurrentLanguage());
            Assert.Contains(locator.Messages, m => m.Contains("Changed to default language en"));
        }
        finally
        {
            LocalizeDictionary.Instance.Culture = dictionaryCulture;
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = uiCulture;
        }
    }

    [Fact]
    public void ChangeLanguageTo_French_GivesTheFrenchStrings()
    {
        TestLocator.Install();
        var dictionaryCulture = LocalizeDictionary.Instance.Culture;
        var culture = CultureInfo.CurrentCulture;
        var uiCulture = CultureInfo.CurrentUICulture;
        try
        {
            LocalizationProvider.ChangeLanguageTo("fr");
            // Both ways the program reads a string: by key, and through the generated class.
            Assert.Equal("Le projet a été modifié. Voulez-vous l'enregistrer ?", LocalizationProvider.Get(nameof(Resources.Strings.AskSave)));
            // The generated class follows the same UI culture that Get uses.
            Assert.Equal("Fichiers Excel", Resources.Strings.ExcelFiles);

            // Switching back to English checks that the strings follow the culture in both
            // directions.
            LocalizationProvider.ChangeLanguageTo("en");
            Assert.Equal("The project has changed. Do you want to save it?", LocalizationProvider.Get(nameof(Resources.Strings.AskSave)));
        }
        finally
        {
            LocalizeDictionary.Instance.Culture = dictionaryCulture;
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = uiCulture;
        }
    }
}
