/*
 * Provides the 3D form of the imposed earth-pressure action, adding a list of target screens where
 * an empty list means all screens. The parameterless constructor keeps whatever TypeAction the
 * base sets, while the phase constructor switches it to the 3D type. GetStringToPrint writes a
 * header with the side, then one line each for at-rest, passive limit and active limit pressure,
 * marking each as imposed or automatic. When at least one of them is imposed, it adds one line per
 * imposed point.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.Localization;

namespace QuaviFen.Actions.Actions3D;

public class ActionPousseeButeeImposee3d : ActionPousseeButeeImposee, IChoiceMultipleScreen
{
    #region Attributs d'instance publics

    public bool EstTousLesEcrans => NumerosEcrans.Count == 0;

    public List<int> NumerosEcrans { get; set; } = [];

    #endregion

    #region Constructeurs

    public ActionPousseeButeeImposee3d() : base()
    {

    }

    /// <summary>
    /// The base constructor runs first, so the 3D type set here replaces whatever TypeAction the
    /// base assigned.
    /// </summary>
    public ActionPousseeButeeImposee3d(Phase parentPhase) : base(parentPhase)
    {
        TypeAction = EnumActions.PousseeButeeImposee3D;
    }
    #endregion

    #region Méthodes publiques

    public override List<string> GetStringToPrint(bool forElu)
    {
        List<string> stringToPrint = [];
        // A fresh point is built only to read the at-rest pressure's data type and per-linear-unit
        // flag. The resulting unit label is used for all three pressures.
        var donneEnoncee = new PointPressionsImposees();
        var unit = $"[{ProgramDataTypes.Instance.GetUnitLabel(donneEnoncee.PressionReposImposee.DataTypeName, UnitConverter.ActiveUnitSystem, donneEnoncee.PressionReposImposee.IsPerLinearUnitData)}]";

        stringToPrint.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}", LocalizedGroup.Controls]} {Project.Localizer[$"KreaPrintSynthPhas.Action.{CoteApplication}", LocalizedGroup.Controls]}");
        // An imposed pressure prints as "label p0 [unit] = imposed text". An automatic one leaves
        // the unit slot empty, which gives two spaces before "=".
        stringToPrint.Add(string.Format("\t{0} {1} {2} = {3}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.PressionRepos", LocalizedGroup.Controls], Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.p0", LocalizedGroup.Controls], IsPressionsReposImposees ? unit : "", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{(IsPressionsReposImposees ? "Imposee" : "Automatique")}", LocalizedGroup.Controls]));
        stringToPrint.Add(string.Format("\t{0} {1} {2} = {3}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ButeeLimite", LocalizedGroup.Controls], Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.pb", LocalizedGroup.Controls], IsButeeLimiteImposee ? unit : "", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{(IsButeeLimiteImposee ? "Imposee" : "Automatique")}", LocalizedGroup.Controls]));
        // The trailing newline separates the three summary lines from the per-point lines that
        // follow.
        stringToPrint.Add(string.Format("\t{0} {1} {2} = {3}\n", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.PousseeLimite", LocalizedGroup.Controls], Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.pa", LocalizedGroup.Controls], IsPousseeLimiteImposee ? unit : "", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{(IsPousseeLimiteImposee ? "Imposee" : "Automatique")}", LocalizedGroup.Controls]));
        // Points are listed only when at least one pressure is imposed; otherwise the three
        // summary lines are the whole output.
        if (IsPressionsReposImposees || IsButeeLimiteImposee || IsPousseeLimiteImposee)
        {
            foreach (var pressionImposee in PointsPressionImposees)
            {
                // The level is printed with its unit, but the pressures print as bare values
                // because their unit already appears in the header lines. Only imposed columns
                // appear, so with only the passive limit imposed a line reads "z<level>\tpb =
                // <value>".
                stringToPrint.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.z", LocalizedGroup.Controls]}{pressionImposee.Niveau.DisplayUnitAndValue}"
                                   + $"{(IsPressionsReposImposees ? "\t" + Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.p0", LocalizedGroup.Controls] : "")}{(IsPressionsReposImposees ? " = " + pressionImposee.PressionReposImposee.DisplayValue : "")}"
                                   + $"{(IsButeeLimiteImposee ? "\t" + Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.pb", LocalizedGroup.Controls] : "")}{(IsButeeLimiteImposee ? " = " + pressionImposee.ButeeLimiteImposee.DisplayValue : "")}"
                                   + $"{(IsPousseeLimiteImposee ? "\t" + Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.pa", LocalizedGroup.Controls] : "")}{(IsPousseeLimiteImposee ? " = " + pressionImposee.PousseeLimiteImposee.DisplayValue : "")}");
            }
        }
        return stringToPrint;
    }

    public override string GetLocalizedActionName()
    {
        return TypeAction.LocalizedString();
    }

    #endregion
}
