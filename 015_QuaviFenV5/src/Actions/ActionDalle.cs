/*
 * Models a slab action in a phase that either activates a slab or modifies or deactivates an
 * earlier one. It holds the slab's base level, thickness, surface stiffness, prestress and
 * pressure bounds as Data values. CheckIntegrity first re-initializes those values and then
 * validates them according to TypeActivation. For a modification it copies the geometry and
 * working flags from the originating activation. It then forces elastic behaviour in both
 * directions and finally checks that any target action is still active. GetStringToPrint turns the
 * result into localized summary lines.
 */
using System.Collections.Generic;
using QuaviFenV5.DonneesInitiales;
using QuaviFenV5.Localization;
using QuaviFenV5.ConvertibleData;
using QuaviFenV5.Theme;
using System.Xml;

namespace QuaviFenV5.Actions
{
	public class ActionDalle : ActionDesactivable
	{
		public Data NiveauBaseDalle { get; set; }

		public Data Epaisseur { get; set; }

		public Data RaideurSurfacique { get; set; }

		public Data PrecontrainteSurfacique { get; set; }

		public Data PressionMinimale { get; set; }

		public Data PressionMaximale { get; set; }
		
		/// <summary>
		/// Derived value that is not serialized. The cast requires the project options to be
		/// ProjectOptionsDoubleEcran; any other options type makes the cast throw.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public Data LongueurUtile
		{
			get
			{
				return new Data(((ProjectOptionsDoubleEcran)ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions).DistanceEntreEcrans);
			}
		}

		public EnumModeTravail ModeTravailUnilateral { get; set; }

		public bool TravailEnTraction { get; set; }

		public bool TravailEnCompression { get; set; }

		public bool ChangePrecontrainte { get; set; }

		public bool OptionElastoplastique { get; set; }
		
		/// <summary>
		/// Top of the slab: the base level plus the thickness when depths are HaltePositive,
		/// otherwise minus it. For example, with a base of 10 and a thickness of 0.5 it is 10.5, or
		/// 9.5 otherwise. A new Data is built on each call, so changing the result does not change
		/// NiveauBaseDalle.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public Data NiveauSuperieur
		{
			get
			{
				Data data = new Data(NiveauBaseDalle);
				data.Value += (double)((ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs == ProjectOptions.EnumTypeProjetCoteProfondeur.HaltePositive) ? 1 : -1) * Epaisseur.Value;
				return data;
			}
		}

		/// <summary>
		/// An activation is numbered by its rank among activated slab actions across the phasage. A
		/// modification or deactivation reuses its target's number, and it shows 0 when it has no
		/// target.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public override int NumeroAction
		{
			get
			{
				if (TypeActivation == EnumActiverDesactiver.Activer)
                {
					return GetNumeroActionInPhasage<ActionDalle>();
				}
				if (ActionCible != null)
				{
					return ActionCible.NumeroAction;
				}

				return 0;
			}
		}

		public ActionDalle()
		{
		}

		/// <summary>
		/// Defaults to bilateral work in both traction and compression; the Data members are then
		/// set up by InitDataMembers.
		/// </summary>
		public ActionDalle(Phase parentPhase)
		{
			ParentPhase = parentPhase;
			TypeAction = EnumActions.Dalle;
			ModeTravailUnilateral = EnumModeTravail.Bilateral;
			TravailEnTraction = true;
			TravailEnCompression = true;
			InitDataMembers();
		}

		/// <summary>
		/// Called from the constructor and again at the start of CheckIntegrity. This way objects
		/// built by the parameterless constructor also get their Data members, with name, data type
		/// and flag, before validation reads them.
		/// </summary>
		private void InitDataMembers()
		{
			NiveauBaseDalle =
				DataHelper.GetInitializedData(NiveauBaseDalle, "zaa", EnumDataType.DistanceCote, false);
			PrecontrainteSurfacique =
				DataHelper.GetInitializedData(PrecontrainteSurfacique, "ps", EnumDataType.Raideur, true);
			PressionMaximale =
				DataHelper.GetInitializedData(PressionMaximale, "Pmax", EnumDataType.Raideur, true);
			PressionMinimale =
				DataHelper.GetInitializedData(PressionMinimale, "Pmin", EnumDataType.Raideur, true);
			Epaisseur =
				DataHelper.GetInitializedData(Epaisseur, "zab", EnumDataType.DistanceCote, false);
			RaideurSurfacique =
				DataHelper.GetInitializedData(RaideurSurfacique, "ks", EnumDataType.Rigidite, true);
		}

		/// <summary>
		/// Only the base level is shifted; the upper level follows through NiveauSuperieur, because
		/// the thickness is relative.
		/// </summary>
		public override void Transpose(double refValue)
		{
			NiveauBaseDalle.Transpose(refValue);
		}

		public override bool CheckIntegrity()
		{
			InitDataMembers();

			// Errors are rebuilt from scratch on each check, so messages from an earlier run do
			// not survive.
			ErrorMessages.Clear();

			if (TypeActivation != EnumActiverDesactiver.Desactiver)
            {
				Data data;
				// Geometry is validated only for an activation. Both the base level and the
				// computed upper level must lie on screen 1 for this phase, and also on screen 2
				// in a double-screen project.
				if (TypeActivation == EnumActiverDesactiver.Activer)
                {
					Data data2 = DataHelper.CheckDataFormat(NiveauBaseDalle, ErrorMessages);
					Data info = DataHelper.CheckDataFormat(Epaisseur, ErrorMessages);
					if (!DataHelper.IsNullOrVoid(data2))
                    {
						NiveauBaseDalle.CopyFrom(data2);
						if (!ParentPhase.ParentPhasage!.ParentDonneesProjet!.ParentProject.DonneesProjet1.IsCoteOnEcran(data2, ParentPhase.IndexInOrderedPhaseList))
						{
							AddError(NiveauBaseDalle, "CommonErrors.HorsEcran");
						}

						if (ParentPhase.ParentPhasage!.ParentDonneesProjet!.ParentProject.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.DoubleEcran && !ParentPhase.ParentPhasage!.ParentDonneesProjet!.ParentProject.DonneesProjet2.IsCoteOnEcran(data2, ParentPhase.IndexInOrderedPhaseList))
						{
							AddError(NiveauBaseDalle, "CommonErrors.HorsEcran");
						}
					}
					if (!DataHelper.IsNullOrVoid(info))
					{
						Epaisseur.CopyFrom(info);
						// A zero or negative thickness is rejected, but the value has already been
						// copied into Epaisseur.
						if (info.Value <= 0.0)
						{
							AddError(Epaisseur, "AppuiSurfaciquePanel.KsInfZero");
						}

						if (!ParentPhase.ParentPhasage!.ParentDonneesProjet!.ParentProject.DonneesProjet1.IsCoteOnEcran(NiveauSuperieur, ParentPhase.IndexInOrderedPhaseList))
						{
							AddError(Epaisseur, "CommonErrors.HorsEcran");
						}

						if (ParentPhase.ParentPhasage!.ParentDonneesProjet!.ParentProject.ProjectOptions.TypeProjet == ProjectOptions.EnumTypeProjet.DoubleEcran && !ParentPhase.ParentPhasage!.ParentDonneesProjet!.ParentProject.DonneesProjet2.IsCoteOnEcran(NiveauSuperieur, ParentPhase.IndexInOrderedPhaseList))
						{
							AddError(Epaisseur, "CommonErrors.HorsEcran");
						}
					}
				}
				else if (ActionCible != null && ActionOriginelle != null)
				{
					KReaAction kReaAction = ActionOriginelle;
					NiveauBaseDalle.CopyFrom(((ActionDalle)kReaAction).NiveauBaseDalle);
					Epaisseur.CopyFrom(((ActionDalle)kReaAction).Epaisseur);
					TravailEnTraction = ((ActionDalle)kReaAction).TravailEnTraction;
					TravailEnCompression = ((ActionDalle)kReaAction).TravailEnCompression;
					ModeTravailUnilateral = ((ActionDalle)kReaAction).ModeTravailUnilateral;
					CoteApplication = kReaAction.CoteApplication;
					if (!ChangePrecontrainte)
					{
						PrecontrainteSurfacique.CopyFrom(((ActionDalle)kReaAction).PrecontrainteSurfacique);
					}

					if (!OptionElastoplastique)
					{
						OptionElastoplastique = ((ActionDalle)kReaAction).OptionElastoplastique;
						PressionMinimale.CopyFrom(((ActionDalle)kReaAction).PressionMinimale);
						PressionMaximale.CopyFrom(((ActionDalle)kReaAction).PressionMaximale);
					}
				}

				data = DataHelper.CheckDataFormat(RaideurSurfacique, ErrorMessages);
				Data data3 = DataHelper.CheckDataFormat(PressionMinimale, ErrorMessages);
				Data data4 = DataHelper.CheckDataFormat(PressionMaximale, ErrorMessages);
				Data data5 = DataHelper.CheckDataFormat(PrecontrainteSurfacique, ErrorMessages);
				if (!DataHelper.IsNullOrVoid(data5))
				{
					// Prestress counts as changed when it is non-zero or differs from the target's
					// value. For example, a target at 5 with 0 entered gives a difference, so
					// ChangePrecontrainte becomes true and 0 is stored.
					if (data5.Value != 0.0 || (ActionCible != null && data5.Value != ((ActionDalle)ActionCible).PrecontrainteSurfacique.Value))
					{
						ChangePrecontrainte = true;
						PrecontrainteSurfacique.CopyFrom(data5);
					}
				}
				else if (!ChangePrecontrainte)
				{
					PrecontrainteSurfacique.Value = 0.0;
				}

				if (!DataHelper.IsNullOrVoid(data))
				{
					RaideurSurfacique.CopyFrom(data);
					if (data.Value <= 0.0)
					{
						AddError(RaideurSurfacique, "AncrageLiaisonPanel.KInfZero");
					}
				}

				// From here both working directions and elastic behaviour are forced, whatever was
				// loaded or copied above, so the pressure bounds come from the elastic constants.
				TravailEnCompression = true;

				TravailEnTraction = true;

				OptionElastoplastique = false;
				if (!OptionElastoplastique)
				{
					if (TravailEnCompression)
					{
						PressionMaximale.Value = COMPORTEMENT_ELASTIQUE_MAX_VALUE;
					}
					else
					{
						PressionMaximale.Value = 0.0;
					}

					if (TravailEnTraction)
					{
						PressionMinimale.Value = COMPORTEMENT_ELASTIQUE_MIN_VALUE;
					}
					else
					{
						PressionMinimale.Value = 0.0;
					}
				}
				else
				{
					if (TravailEnCompression)
					{
						if (!DataHelper.IsNullOrVoid(data4))
						{
							PressionMaximale.CopyFrom(data4);
						}
					}
					else
					{
						PressionMaximale.Value = 0.0;
					}

					if (TravailEnTraction)
					{
						if (!DataHelper.IsNullOrVoid(data3))
						{
							PressionMinimale.CopyFrom(data3);
						}
					}
					else
					{
						PressionMinimale.Value = 0.0;
					}
				}
			}

			// For a modification or deactivation, the target must still be among the slab actions
			// active at this phase. Otherwise the link is cleared and an error with no attached
			// Data is recorded.
			if (TypeActivation != EnumActiverDesactiver.Activer)
			{
				List<KReaAction> actionsActivesAtPhase = ParentPhase.ParentPhasage!.GetActionsActivesAtPhase(EnumActions.Dalle, ParentPhase, true, this);
				if (ActionCible != null && !SearchActionInListDesactivableByGuid(actionsActivesAtPhase, ActionCible.Identifiant))
				{
					ActionCible = null;
				}

				if (ActionCible == null)
				{
					AddError(null, "AncrageLiaisonPanel.AucuneSelection");
				}
			}

			return !HasError;
		}

		/// <summary>
		/// An activation prints its number, upper level, base level and stiffness. A deactivation
		/// prints its header only, and a modification prints its header and stiffness. Labels are
		/// looked up by keys built from the type name.
		/// </summary>
		public override List<string> GetStringToPrint(bool forElu)
		{
			List<string> list = new List<string>();
			switch (TypeActivation)
			{
				case EnumActiverDesactiver.Activer:
					list.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{TypeActivation}", LocalizedGroup.Controls]} n°{NumeroAction}");
					list.Add(string.Format("\t{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NiveauSuperieur", LocalizedGroup.Controls], NiveauSuperieur.DisplayUnitAndValue));
					list.Add(string.Format("\t{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NiveauInferieur", LocalizedGroup.Controls], NiveauBaseDalle.DisplayUnitAndValue));
					list.Add(string.Format("\t{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.RaideurSurfacique", LocalizedGroup.Controls], RaideurSurfacique.DisplayUnitAndValue));
					break;
				case EnumActiverDesactiver.Desactiver:
					list.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{TypeActivation}", LocalizedGroup.Controls]} n°{NumeroAction}");
					break;
				case EnumActiverDesactiver.Modifier:
					list.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{TypeActivation}", LocalizedGroup.Controls]} n°{NumeroAction}");
					list.Add(string.Format("\t{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.RaideurSurfacique", LocalizedGroup.Controls], RaideurSurfacique.DisplayUnitAndValue));
					break;
			}

			return list;
		}

		public override string GetLocalizedActionName()
		{
			return TypeAction.LocalizedString();
		}
	}
}
