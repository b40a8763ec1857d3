/*
 * A XAML markup extension that looks up Key under the "Resources:Strings:" prefix in the
 * localization dictionary's current culture. A null or empty Key gives an empty string, and a key
 * with no entry is shown as itself.
 */
using System;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;

namespace Scage.Printing;

[MarkupExtensionReturnType(typeof(string))]
public class PrintLocExtension : MarkupExtension
{
    
    public PrintLocExtension()
    {
    }

    public PrintLocExtension(string key)
    {
        Key = key;
    }

    [ConstructorArgument("key")]
    public string? Key { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        if (string.IsNullOrEmpty(Key))
        {
            return string.Empty;
        }

        var path = "Resources:Strings:" + Key;
        var result = LocalizeDictionary.Instance.GetLocalizedObject(path, null, LocalizeDictionary.Instance.Culture);
        return result?.ToString() ?? Key;

    }
}
