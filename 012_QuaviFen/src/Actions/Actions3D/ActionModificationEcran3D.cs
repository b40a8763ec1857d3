/*
 * Models a phase action that changes a 3D wall between two levels. It carries a lower and upper
 * level, a temperature, a surface weight, a stiffness multiplier and the screen numbers it
 * targets. Both constructors end with InitValues, so the five Data properties are set before
 * CheckIntegrity, GetStringToPrint or Transpose read them. CheckIntegrity reads the owning project
 * through ParentPhase, so the phase constructor must have set it. Validated values are copied back
 * into the properties, and a failing value stays as it was entered.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.Helpers;
using QuaviFen.Localization;

namespace QuaviFen.Actions.Actions3D;

public class ActionModificationEcran3D : KReaAction, IChoiceMultipleScreen
{
    #region Constructeurs
    public ActionModificationEcran3D()
    {
        TypeAction = EnumActions.ActionModificationEcran3D;
        InitValues();
    }

    public ActionModificationEcran3D(Phase parentPhase)
    {
        ParentPhase = parentPhase;
        TypeAction = EnumActions.ActionModificationEcran3D;

        // The side is chosen from what the phase already holds. If a left-side action of this type
        // exists, the new one goes on the right; otherwise it goes on the left. A third action
        // added when a left one exists also lands on the right.
        if (ActionHelper.ExisteAction(parentPhase, EnumActions.ActionModificationEcran3D, EnumCoteParoi.Gauche))
        {
            CoteApplication = EnumCoteParoi.Droite;
        }
        else
        {
            CoteApplication = EnumCoteParoi.Gauche;
        }

        InitValues();
    }
    #endregion

    #region Attributs d'instance publics

    public Data NiveauSuperieur { get; set; }

    public Data NiveauInferieur { get; set; }

    public Data Temperature { get; set; }

    public Data PoidsSurfacique { get; set; }

    public Data FacteurMultiplicateurRaideur { get; set; }

    /// <summary>
    /// An empty NumerosEcrans list means the action targets every screen, not none.
    /// </summary>
    public bool EstTousLesEcrans => NumerosEcrans.Count == 0;

    public List<int> NumerosEcrans { get; set; } = [];
    #endregion

    #region Méthodes publiques

    /// <summary>
    /// Each property is passed to the helper together with its symbol (z1, z2, T, w, k) and its
    /// data type, so the helper also receives any value that is already present.
    /// </summary>
    public void InitValues()
    {
        NiveauInferieur = DataHelper.GetInitializedData(NiveauInferieur, "z1", EnumDataType.DistanceCote);
        NiveauSuperieur = DataHelper.GetInitializedData(NiveauSuperieur, "z2", EnumDataType.DistanceCote);
        Temperature = DataHelper.GetInitializedData(Temperature, "T", EnumDataType.Temperature);
        PoidsSurfacique = DataHelper.GetInitializedData(PoidsSurfacique, "w", EnumDataType.Pression);
        FacteurMultiplicateurRaideur = DataHelper.GetInitializedData(FacteurMultiplicateurRaideur, "k", EnumDataType.SansUniteNonFormate);
    }
    #endregion

    #region Méthodes publiques override

    /// <summary>
    /// Clearing ErrorMessages first means the result and the messages reflect only this run, not
    /// errors left from an earlier call.
    /// </summary>
    public override bool CheckIntegrity()
    {
        ErrorMessages.Clear();

        // The format check returns a separate checked value and adds format errors to
        // ErrorMessages. Only a non-void result goes on to the range checks.
        var niveauInferieurCheck = DataHelper.CheckDataFormat(NiveauInferieur, ErrorMessages);
        var niveauSuperieurCheck = DataHelper.CheckDataFormat(NiveauSuperieur, ErrorMessages);

        // zs is the head level of the 3D structure and zb is the wall bottom at this phase.
        // Together they bound the allowed level range.
        var zs = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.CoteTete;

        var zb = ProjectHelper.GetWallBottomAtPhase(ParentPhase);

        #region Niveau inférieur
        if (!DataHelper.IsNullOrVoid(niveauInferieurCheck))
        {
            if (!DataHelper.IsNullOrVoid(zs))
            {
                // A level must be at or below zs and not below zb, compared in the project's level
                // convention. A missing zb is also an error. For example, with zs = 0 and zb =
                // -10, and -12 counting as below -10, a value of -5 is accepted and copied back,
                // while -12 is rejected.
                if (!SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(niveauInferieurCheck, zs, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    AddError(NiveauInferieur, "LiernePanel.ZaHorsEcran");
                }
                else if (DataHelper.IsNullOrVoid(zb) || SoilHelper.Point1EstEnDessousDePoint2(niveauInferieurCheck, zb, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    AddError(NiveauInferieur, "LiernePanel.ZaHorsEcran");
                }
                else
                {
                    NiveauInferieur.CopyFrom(niveauInferieurCheck);
                }
            }
            else
            {
                // Without a head level the range cannot be checked, so the value is rejected with
                // the no-soil message.
                AddError(NiveauInferieur, "ExcavationEauPanel.AucunSolDefini");
            }
        }
        #endregion

        #region Niveau supérieur
        // The upper level goes through the same bounds as the lower level and is checked on its
        // own.
        if (!DataHelper.IsNullOrVoid(niveauSuperieurCheck))
        {
            if (!DataHelper.IsNullOrVoid(zs))
            {
                if (!SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(niveauSuperieurCheck, zs, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    AddError(NiveauSuperieur, "LiernePanel.ZaHorsEcran");
                }
                else if (DataHelper.IsNullOrVoid(zb) || SoilHelper.Point1EstEnDessousDePoint2(niveauSuperieurCheck, zb, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    AddError(NiveauSuperieur, "LiernePanel.ZaHorsEcran");
                }
                else
                {
                    NiveauSuperieur.CopyFrom(niveauSuperieurCheck);
                }
            }
            else
            {
                AddError(NiveauSuperieur, "ExcavationEauPanel.AucunSolDefini");
            }
        }
        #endregion

        // Temperature, surface weight and stiffness factor are only format-checked; no range
        // applies to them.
        var temperatureCheck = DataHelper.CheckDataFormat(Temperature, ErrorMessages);
        if (!DataHelper.IsNullOrVoid(temperatureCheck))
        {
            Temperature.CopyFrom(temperatureCheck);
        }

        var poidSurfaciqueCheck = DataHelper.CheckDataFormat(PoidsSurfacique, ErrorMessages);
        if (!DataHelper.IsNullOrVoid(poidSurfaciqueCheck))
        {
            PoidsSurfacique.CopyFrom(poidSurfaciqueCheck);
        }

        var facteurMultiplicateurRaideurCheck = DataHelper.CheckDataFormat(FacteurMultiplicateurRaideur, ErrorMessages);
        if (!DataHelper.IsNullOrVoid(facteurMultiplicateurRaideurCheck))
        {
            FacteurMultiplicateurRaideur.CopyFrom(facteurMultiplicateurRaideurCheck);
        }

        // This runs after the format check, so it overwrites any temperature the user entered,
        // even a valid one.
        if (!ActionHelper.IsThermalEnabled(this))
        {
            // Sa température reste 20 degrès si le phasage n'est pas un phasage thermique
            Temperature.Value = 20;
        }

        // The result is true only when none of the checks above recorded an error.
        return !HasError;
    }

    public override string GetLocalizedActionName()
    {
        return TypeAction.LocalizedString();
    }

    public override List<string> GetStringToPrint(bool forElu)
    {
        List<string> stringToPrint = [];
        // The header line reads as the localized action name followed by "n°" and the action
        // number.
        stringToPrint.Add(string.Format("{0} n°{1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}", LocalizedGroup.Controls], NumeroAction));
        stringToPrint.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.Action.{CoteApplication}", LocalizedGroup.Controls]}");
        if (!DataHelper.IsNullOrVoid(NiveauSuperieur))
        {
            stringToPrint.Add($"\t{Project.Localizer["KreaPrintSynthPhas.ActionModificationEcran3D.NiveauSuperieur", LocalizedGroup.Controls]}: {NiveauSuperieur.DisplayValueAndUnit}");
        }
        if (!DataHelper.IsNullOrVoid(NiveauInferieur))
        {
            stringToPrint.Add($"\t{Project.Localizer["KreaPrintSynthPhas.ActionModificationEcran3D.NiveauInferieur", LocalizedGroup.Controls]}: {NiveauInferieur.DisplayValueAndUnit}");
        }
        if (!DataHelper.IsNullOrVoid(PoidsSurfacique))
        {
            stringToPrint.Add($"\t{Project.Localizer["KreaPrintSynthPhas.ActionModificationEcran3D.PoidsSurfacique", LocalizedGroup.Controls]}: {PoidsSurfacique.DisplayValueAndUnit}");
        }
        if (!DataHelper.IsNullOrVoid(FacteurMultiplicateurRaideur))
        {
            stringToPrint.Add($"\t{Project.Localizer["KreaPrintSynthPhas.ActionModificationEcran3D.FacteurMultiplicateurRaideur", LocalizedGroup.Controls]}: {FacteurMultiplicateurRaideur.DisplayValueAndUnit}");
        }

        return stringToPrint;
    }

    /// <summary>
    /// Only the two levels are shifted by refValue, because the other values are not positions.
    /// </summary>
    public override void Transpose(double refValue)
    {
        NiveauInferieur.Transpose(refValue);
        NiveauSuperieur.Transpose(refValue);
    }
    #endregion
}
