/*
 * Models a linear force on the wall, given by an application level, an effort value and an angle,
 * along with its permanent/variable and favorable/unfavorable nature. A phase can activate it,
 * deactivate it or modify it. The phase constructor and InitFromDataLineDescriptor both call
 * InitInfos for defaults before values are set. CheckIntegrity then parses the Data values, checks
 * the level against the wall and, for deactivation or modification, validates the targeted earlier
 * action. InverseAction mirrors the force to the other side, and GetStringToPrint renders summary
 * lines for each activation type.
 */
using QuaviFen.CasDeCharges;
using QuaviFen.ConvertibleData;
using QuaviFen.Localization;
using System.Collections.Generic;
using DataHelper=QuaviFen.ConvertibleData.DataHelper;

namespace QuaviFen.Actions
{
	public class ActionForceLineaire : ActionDesactivableCombinable
	{
		public Data NiveauApplication { get; set; }

		public Data ValeurEffort { get; set; }

		public Data Angle { get; set; }

		public EnumNatureChargePermanenteVariable NatureSurchargePermanenteVariable { get; set; }

		public EnumNatureChargeFavorableDefavorable NatureSurchargeDefavorableFavorable { get; set; }

		/// <summary>
		/// When the load is variable, the printed table shows "-" instead of the
		/// favorable/unfavorable value, because CheckIntegrity forces that value to Defavorable for
		/// variable loads.
		/// </summary>
		public string NatureSurchargeDefavorableFavorableStrForTablePrint
		{
			get
			{
				if (NatureSurchargePermanenteVariable != EnumNatureChargePermanenteVariable.Variable)
				{
					return NatureSurchargeDefavorableFavorable.LocalizedString();
				}
				return "-";
			}
		}


		/// <summary>
		/// Sets defaults of activation, permanent and unfavorable before creating the Data members,
		/// so an action built this way is complete even before any value is entered.
		/// </summary>
		private void InitInfos()
		{
			TypeActivation       = EnumActiverDesactiver.Activer;
			TypeAction           = EnumActions.ForceLineaire;
			NatureSurchargePermanenteVariable = EnumNatureChargePermanenteVariable.Permanente;
			NatureSurchargeDefavorableFavorable        = EnumNatureChargeFavorableDefavorable.Defavorable;

			InitDataMembers();
		}

		/// <summary>
		/// Each Data member is passed to GetInitializedData along with its current value, which
		/// lets CheckIntegrity call this again to fill members left null by the parameterless
		/// constructor.
		/// </summary>
		private void InitDataMembers()
		{
			NiveauApplication = DataHelper.GetInitializedData(NiveauApplication, "z",
			                                                  EnumDataType.DistanceCote, false);
			ValeurEffort      = DataHelper.GetInitializedData(ValeurEffort, "F",
			                                                  EnumDataType.Effort, true);
			Angle             = DataHelper.GetInitializedData(Angle, "\u03b1",
			                                                  EnumDataType.Angle, false);
		}

		/// <summary>
		/// Only the application level is shifted by refValue; the effort and the angle do not
		/// depend on elevation and are left unchanged.
		/// </summary>
		public override void Transpose(double refValue)
		{
			NiveauApplication.Transpose(refValue);
		}

		protected override bool IsDesactivatedByExcRemb()
		{
			return false;
		}

		/// <summary>
		/// Leaves every Data member null and sets no defaults; InitDataMembers, run from
		/// CheckIntegrity or InitFromDataLineDescriptor, creates them later.
		/// </summary>
		public ActionForceLineaire()
		{
		}

		public ActionForceLineaire(Phase parentPhase)
		{
			InitInfos();

			ParentPhase = parentPhase;
		}

		/// <summary>
		/// Mirrors the force across the wall. For example, Gauche with F = 10 and angle 30 becomes
		/// Droite with F = -10 and angle -30. Any side other than Gauche or Droite keeps its value,
		/// but the signs are still flipped.
		/// </summary>
		public override void InverseAction()
		{
			switch (CoteApplication)
			{
				case EnumCoteParoi.Gauche:
					CoteApplication = EnumCoteParoi.Droite;
					break;
				case EnumCoteParoi.Droite:
					CoteApplication = EnumCoteParoi.Gauche;
					break;
			}

			ValeurEffort.Value = -ValeurEffort.Value;
			Angle.Value        = -Angle.Value;
		}

		public override bool CheckIntegrity()
		{
			// The base check runs first, and InitDataMembers then makes sure the Data members
			// exist before they are read below.
			base.CheckIntegrity();
			InitDataMembers();

			System.Collections.Generic.List<KReaAction> actions;
			Data FD                    = null;
			Data FZ                    = null;
			Data FAngle                = null;
			if (TypeActivation != EnumActiverDesactiver.Desactiver)
			{
				if (TypeActivation == EnumActiverDesactiver.Activer)
				{
					FZ = DataHelper.CheckDataFormat(NiveauApplication, ErrorMessages);
					FAngle = DataHelper.CheckDataFormat(Angle, ErrorMessages);
					if (!DataHelper.IsNullOrVoid(FZ))
					{
						NiveauApplication.CopyFrom(FZ);

						// The parsed level must lie on the wall as it stands at this phase's
						// position in the ordered phase list.
						if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(FZ, ParentPhase.IndexInOrderedPhaseList))
						{
							AddError(NiveauApplication, "ForceLineairePanel.ZHorsEcran");
						}
					}
					if (!DataHelper.IsNullOrVoid(FAngle))
					{
						Angle.CopyFrom(FAngle);
					}

					// Combinable fields are checked only after the initial phase, which has index
					// 0.
					if ((ParentPhase.IndexInOrderedPhaseList > 0) && !Combinaison.CheckCombinableFieldsIntegrity(this, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject))
					{
						AddError(null, "CommonErrors.AucuneSelectionFamille");
					}
				}
				else if (ActionCible != null)
				{
					// A modification copies the level, angle and side from its target, so only the
					// effort and the nature can differ from the original action.
					NiveauApplication.CopyFrom(((ActionForceLineaire) ActionCible).NiveauApplication);
					Angle.CopyFrom(((ActionForceLineaire)ActionCible).Angle);
					CoteApplication                  = ActionCible.CoteApplication;
				}

				// A variable load is always stored as unfavorable, whatever was selected before.
				if (NatureSurchargePermanenteVariable == EnumNatureChargePermanenteVariable.Variable)
				{
					NatureSurchargeDefavorableFavorable = EnumNatureChargeFavorableDefavorable.Defavorable;
				}

				// The effort is parsed both for activation and for modification, since it is the
				// value a modification changes.
				FD = DataHelper.CheckDataFormat(ValeurEffort, ErrorMessages);

				if (!DataHelper.IsNullOrVoid(FD))
				{
					ValeurEffort.CopyFrom(FD);
				}
			}


			if (TypeActivation != EnumActiverDesactiver.Activer)
			{
				// For deactivation or modification, the target must still be among the
				// ForceLineaire actions active at this phase. Otherwise it is cleared, and a
				// missing target is reported as an error.
				actions = ActionHelper.GetActionsActivesAtPhase(EnumActions.ForceLineaire, ParentPhase, true, this);

				if ((ActionCible != null) && (!SearchActionInListDesactivableByGuid(actions, ActionCible.Identifiant)))
					ActionCible = null;

				if (ActionCible == null)
				{
					AddError(null, "ForceLineairePanel.AucuneSelection");
				}
			}

			// The result is true only when no error is recorded, including errors added by the
			// base check.
			return ! HasError;
		}

		public override List<string> GetStringToPrint(bool forElu)
		{
			List<string> strData = new List<string>();
			switch (TypeActivation)
			{
				case EnumActiverDesactiver.Activer:
					strData.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{TypeActivation}", LocalizedGroup.Controls]} n°{NumeroAction}");
					strData.Add(
						$"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NiveauApplication", LocalizedGroup.Controls]} {NiveauApplication.DisplayUnitAndValue}");
					strData.Add(
						$"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ValeurEffort", LocalizedGroup.Controls]} {ValeurEffort.DisplayUnitAndValue}");
					strData.Add(
						$"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Angle", LocalizedGroup.Controls]} {Angle.DisplayUnitAndValue}");
					
					// The nature line is printed only for the forElu output. Variable loads omit
					// the favorable/unfavorable part, matching the "-" shown in the table.
					if (forElu)
					{
						if (NatureSurchargePermanenteVariable == EnumNatureChargePermanenteVariable.Variable)
							strData.Add(
								$"\t{Project.Localizer[$"KreaPrintSynthPhas.Action.Nature", LocalizedGroup.Controls]} {NatureSurchargePermanenteVariable.LocalizedString()}");
						else
							strData.Add(
								$"\t{Project.Localizer[$"KreaPrintSynthPhas.Action.Nature", LocalizedGroup.Controls]} {NatureSurchargePermanenteVariable.LocalizedString()} - {NatureSurchargeDefavorableFavorable.LocalizedString()}");
					}

					break;
				case EnumActiverDesactiver.Desactiver:
					var numeroActionCible = ((ActionForceLineaire)ActionCible).NumeroAction;
					strData.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{TypeActivation}", LocalizedGroup.Controls]} n°{numeroActionCible}");
					break;
				case EnumActiverDesactiver.Modifier:
					// A modification prints only its number and the effort, which is the one value
					// it does not copy from its target.
					strData.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{TypeActivation}", LocalizedGroup.Controls]} n°{NumeroAction}");
					strData.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ValeurEffort", LocalizedGroup.Controls]} {ValeurEffort.DisplayUnitAndValue}");
					break;
			}
			return strData;
		}

		public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
		{
			// InitInfos creates the Data members and resets the defaults before the line's
			// parameters overwrite them.
			InitInfos();

			NiveauApplication.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
			ValeurEffort.Value = oLine.ParametreValueConverted(3, EnumDataType.Effort);
			Angle.Value = oLine.ParametreValueConverted(4, EnumDataType.Angle);

			// Parameter 5 equal to 0 means unfavorable, and any other number means favorable.
			// Parameter 6 equal to 0 means permanent, and any other number means variable. The
			// variable-implies-unfavorable rule is applied later, in CheckIntegrity.
			if (System.Convert.ToInt32(oLine.Parametres(5)) == 0)
			{
				NatureSurchargeDefavorableFavorable = EnumNatureChargeFavorableDefavorable.Defavorable;
			}
			else
			{
				NatureSurchargeDefavorableFavorable = EnumNatureChargeFavorableDefavorable.Favorable;
			}

			if (System.Convert.ToInt32(oLine.Parametres(6)) == 0)
			{
				NatureSurchargePermanenteVariable = EnumNatureChargePermanenteVariable.Permanente;
			}
			else
			{
				NatureSurchargePermanenteVariable = EnumNatureChargePermanenteVariable.Variable;
			}
		}

		public override string GetLocalizedActionName()
		{
			return TypeAction.LocalizedString();
		}
	}
}
