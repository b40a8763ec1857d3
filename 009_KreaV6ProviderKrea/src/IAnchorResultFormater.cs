using QuaviFen.Actions;
using QuaviFen.Resultats;

namespace KreaV6Provider.Krea;

/// <summary>
/// Texte des résultats d'un ancrage et grandeurs montrées dans la synthèse
/// </summary>
public interface IAnchorResultFormater
{
    string GetDisplayString(KReaAction action, ResultatsEffortsAncrage results);

    bool ShowMomentOnSynthesis { get; }

    bool ShowForceOnSynthesis { get; }
}
