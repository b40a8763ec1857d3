using System.Globalization;
using SydeNo.Localisation;
using Tests.SydeNo;
using WPFLocalizeExtension.Engine;

namespace Tests.Localisation;

/// <summary>
/// Job 23: strings come from the Strings resources of the Resources assembly, and a language
/// change sets the UI culture the look-ups use.
/// </summary>
public class LocalizationProviderTests
{
    [Fact]
    public void Get_ReadsTheResourcesAssembly_AndMarksAMissingKey()
    {
        Assert.Equal(Resources.Strings.UnexpectedErrorOccurred, LocalizationProvider.Get("UnexpectedErrorOccurred"));
        Assert.Equal("{0} is needed", LocalizationProvider.Get(nameof(Resources.Strings.IsNeededErrorMessage)));
        Assert.Equal("Key: NoSuchKeyAnywhere", LocalizationProvider.Get("NoSuchKeyAnywhere"));
    }

    [Fact]
    public void ChangeLanguageTo_SetsUiCultureOnly_AndFallsBackToEnglish()
    {
        var locator = TestLocator.Install();
        var dictionaryCulture = LocalizeDictionary.Instance.Culture;
        var culture = CultureInfo.CurrentCulture;
        var uiCulture = CultureInfo.CurrentUICulture;
        try
        {
            LocalizationProvider.ChangeLanguageTo("fr-FR");
            Assert.Equal("fr", LocalizationProvider.GetCurrentLanguage());
            Assert.Equal("fr-FR", CultureInfo.CurrentUICulture.Name);
            // Number formatting keeps the culture it had before the change.
            Assert.Equal(culture.Name, CultureInfo.CurrentCulture.Name);
            // No French strings exist, so the neutral (English) ones are used.
            Assert.Equal(Resources.Strings.UnexpectedErrorOccurred, LocalizationProvider.Get("UnexpectedErrorOccurred"));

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
}
