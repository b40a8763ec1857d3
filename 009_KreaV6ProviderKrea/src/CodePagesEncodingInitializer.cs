namespace KreaV6Provider.Krea;

/// <summary>
/// Enregistre le fournisseur CodePages au démarrage de l'assembly via le mécanisme
/// [ModuleInitializer] de .NET 5+ qui garantit l'exécution avant usage.
/// </summary>
internal static class CodePagesEncodingInitializer {

    /// <summary>
    /// Runs once when the module loads, so code-page encodings resolve before any text is decoded.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void RegisterCodePages() {
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
    }
}
