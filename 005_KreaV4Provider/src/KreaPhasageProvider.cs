/*
 * Loads a Krea project once, in the constructor, from the file the phase source names, and answers
 * three kinds of request from it. ExtractPhases refills the phase source's shared PhasesRef list
 * with one phase per positive-numbered Krea phase plus one per requested load combination, and can
 * spread them over envelopes. GetResults and GetCircularResults take one of those phases, find its
 * Krea phase by number in the chosen wall's phasing, and merge its ULS and SLS rows by level into
 * sections. The four private Add helpers build the sections for levels found in only one of the
 * two lists. If the project failed to load, the three methods return an empty list.
 */
using CommonServiceLocator;
using QuaviFen;
using QuaviFen.DonneesInitiales;
using QuaviFen.Resultats;
using KreaV6Provider.Krea;
using ScageBusinessLibrary.GenericProviders;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System.Collections.Generic;
using System.Linq;
using SydeNo.Localisation;
using UnitsNet;

namespace KreaV4Provider;

/// <summary>
/// Works on one Krea project; the phase source supplies the file, the wall choice, the source
/// number used in ids and names, and the list that ExtractPhases fills.
/// </summary>
public class KreaPhasageProvider : IPhasagesInfosProvider
{
	/// <summary>
	/// Set once by the constructor and never replaced; the three public methods test it for null
	/// and then return an empty list rather than reading it.
	/// </summary>
	private readonly Project _kreaProject;

	public KreaPhasageProvider(IPhaseSource phaseSource)
	{
		PhaseSource = phaseSource;
		// PhaseSource must be assigned first because the load reads its file name; every later
		// call reads the project loaded here.
		_kreaProject = KreaProjectProvider.LoadsKreaProject(PhaseSource.KreaPhaseSourceFile);
	}

	/// <summary>
	/// Provides information about the source of the phases
	/// </summary>
	public IPhaseSource PhaseSource { get; }

	/// <summary>
	/// Together with KreaWallChoice, this decides which wall the methods read: wall 2 data is used
	/// only when the choice is not Wall1 and this is true.
	/// </summary>
	public bool IsDoubleWall => _kreaProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran;

	/// <summary>
	/// From remote source, provides a list of useable phases
	/// </summary>
	/// <returns>list of useable phases</returns>
	public IList<IPhase> ExtractPhases(IPhasage phasage, out bool isDepth)
	{
		// The same PhasesRef list is cleared, refilled and returned, so any caller holding it sees
		// the change; isDepth is always false on return.
		PhaseSource.PhasesRef.Clear();
		isDepth = false;
		if (_kreaProject is null)
			return PhaseSource.PhasesRef;
		// Wall 2 is read only for a double-wall project with a choice other than Wall1; otherwise
		// wall 1 is read, even when Wall2 was chosen.
		var kreaPhasage = (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || !IsDoubleWall
			? _kreaProject.DonneesProjet1
			: _kreaProject.DonneesProjet2)?.Phasage;
		if (kreaPhasage?.Phases is null)
			return PhaseSource.PhasesRef;
		var envelopeCount = 0;
		IEnvelope? currentEnvelope = null;
		// A fresh envelope is appended after the remaining non-empty ones, and envelopeCount is
		// its index because it was counted before the add. Example: 2 envelopes left after cleanup
		// give envelopeCount 2 and a new envelope numbered 3 at index 2.
		if (PhaseSource.ImportEnvelopesFromKrea)
		{
			phasage?.ClearEmptyEnvelopes();
			envelopeCount = phasage.Envelopes.Count;
			currentEnvelope = ServiceLocator.Current.GetInstance<IEnvelope>();
			currentEnvelope.Number = envelopeCount + 1;
			phasage?.AddEnvelope(currentEnvelope);
		}
		// First phase number of the envelope being filled; it is used only to build that
		// envelope's name.
		var currentEnvelopeFirstPhaseSourceNumber = 1;
		for (var i = 0; i < kreaPhasage.Phases.Count; i++)
		{
			var phase = kreaPhasage.Phases[i];
			// Entries numbered zero or below produce no phase. The result methods later read
			// Phases[phase.Number], so they rely on each number matching its position in this
			// list.
			if (phase.NumeroPhase <= 0) continue;
			var scagePhase = ServiceLocator.Current.GetInstance<IPhase>();
			// Each phase joins the envelope at index envelopeCount, the one currently open.
			if (PhaseSource.ImportEnvelopesFromKrea) scagePhase.RefEnvelope = phasage?.Envelopes[envelopeCount];
			// The id ties the phase to its source, e.g. source number 3 gives KR3.
			scagePhase.PhaseSourceId = $"KR{PhaseSource.Number}";
			// On wall 2 of a double-wall project, the phase takes the name of the wall 1 phase at
			// the same index when wall 1 has one, so both walls show matching names; combination
			// phases below still use this wall's own name.
			if (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || i >= _kreaProject.DonneesProjet1.Phasage.Phases.Count)
				scagePhase.Name = phase.NomPhase;
			else
				scagePhase.Name = _kreaProject.DonneesProjet1.Phasage.Phases[i].NomPhase;
			// Dynamic phases start in the seismic ULS situation, which later makes both result
			// methods leave out their SLS results.
			if (phase.EstDynamique) scagePhase.InitialUlsSituation = EnumUlsSituation.Seismic;
			scagePhase.Number = phase.NumeroPhase;
			PhaseSource.PhasesRef.Add(scagePhase);
			// Adds one extra phase per requested combination when combinations are enabled; when
			// they are disabled, the empty list adds nothing.
			var listCombi = _kreaProject.ProjectOptions.CombinaisonsDeCharges.IsEnabled
				? _kreaProject.ProjectOptions.CombinaisonsDeCharges
					.GetCombinaisonsDemandeesForPhase(phase.NumeroPhase)
				: new List<QuaviFen.CasDeCharges.Combinaison>();
			foreach (var combi in listCombi)
			{
				var combiPhase = ServiceLocator.Current.GetInstance<IPhase>();
				combiPhase.PhaseSourceId = $"KR{PhaseSource.Number}";
				if (PhaseSource.ImportEnvelopesFromKrea) combiPhase.RefEnvelope = phasage?.Envelopes[envelopeCount];
				combiPhase.Name = phase.NomPhase + " - " + combi.Nom;
				// Any value other than -1 makes GetCircularResults read combination results, using
				// this value as a 1-based index.
				combiPhase.CombinaisonNumber = combi.Numero;
				// Shares the base phase's number, which the result methods use to find the Krea
				// phase.
				combiPhase.Number = phase.NumeroPhase;
				if (phase.EstDynamique) combiPhase.InitialUlsSituation = EnumUlsSituation.Seismic;
				PhaseSource.PhasesRef.Add(combiPhase);
			}
			// A flagged phase closes the open envelope, naming it from its first phase to this
			// one, and the next phase starts a new envelope. Example: source 1, phases 1 to 4 with
			// the flag on 2, give KR1 Env 1 - 2 here and KR1 Env 3 - 4 after the loop.
			if (phase.Enveloppe && PhaseSource.ImportEnvelopesFromKrea)
			{
				currentEnvelope!.Name =
					$"KR{PhaseSource.Number} Env {currentEnvelopeFirstPhaseSourceNumber} - {phase.NumeroPhase}";
				//Next env will start at next phase
				currentEnvelopeFirstPhaseSourceNumber = phase.NumeroPhase + 1;
				envelopeCount++;
				// A new envelope is appended only when none exists at the new index; its
				// placeholder name is overwritten at the next closing phase or after the loop.
				if (phasage != null && envelopeCount >= phasage.Envelopes.Count)
				{
					currentEnvelope = ServiceLocator.Current.GetInstance<IEnvelope>();
					currentEnvelope.Number = phasage.Envelopes.Count + 1;
					currentEnvelope.Name = $"K-Réa env {phasage.Envelopes.Count + 1}";
					phasage.AddEnvelope(currentEnvelope);
				}
			}
		}
		// The envelope still open after the loop is named up to the number of the last entry in
		// the Krea phase list.
		if (PhaseSource.ImportEnvelopesFromKrea)
		{
			//Last phase classified wasn't named after its last phases number so we fix it at the last moment
			currentEnvelope!.Name = $"KR{PhaseSource.Number} Env {currentEnvelopeFirstPhaseSourceNumber} - {kreaPhasage.Phases[kreaPhasage.Phases.Count - 1].NumeroPhase}";
		}
		return PhaseSource.PhasesRef;
	}

	/// <summary>
	/// From remote source, provides a list of circular loads sections
	/// </summary>
	/// <returns>list of circular loads sections</returns>
	public IList<ICircularLoadsSection> GetCircularResults(IPhase phase, Length lengthMultiplicator, Length maxStep,
		out string error, out EnumLimitState limitState)
	{
		// The failures below all give this same shape: an empty list, the localized phase error
		// and limit state None.
		if (_kreaProject is null)
		{
			error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhase"), phase.Name);
			limitState = EnumLimitState.None;
			return new List<ICircularLoadsSection>();
		}

		// Uses the same wall rule as ExtractPhases, so phase numbers refer to the list they were
		// built from.
		var kreaPhasage = (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || !IsDoubleWall
			? _kreaProject.DonneesProjet1
			: _kreaProject.DonneesProjet2)?.Phasage;
		// The phase number is used directly as an index; a number past the end of the list, or a
		// phase without results, gives the error.
		if (phase.Number >= kreaPhasage.Phases.Count || !kreaPhasage.Phases[phase.Number].HasResults(false))
		{
			error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhase"), phase.Name);
			limitState = EnumLimitState.None;
			return new List<ICircularLoadsSection>();
		}
		var results = new List<ICircularLoadsSection>();

		List<LigneResultatsELU> kreaResultsUls;
		List<LigneResultatsELS> kreaResultsSls;
		// -1 marks a plain phase. Any other value is a 1-based combination number, looked up in
		// the combination results decoded for this Krea phase.
		if (phase.CombinaisonNumber != -1)
		{
			var allCombinationsForPhase =
				K0CombinaisonsDecoder.GetNewInstance(_kreaProject)
					.GetResultatsCombinaisonsForPhase(kreaPhasage.Phases[phase.Number]);
			// Picks the wall's result block by the same wall rule as the phase list.
			var combinationResults = PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || !IsDoubleWall
				? allCombinationsForPhase.ResultatEcran1
				: allCombinationsForPhase.ResultatEcran2;
			// With no ULS combination rows, the method goes on with SLS only and marks the state
			// Sls for now.
			if (combinationResults.ResultatsELU == null || combinationResults.ResultatsELU.Count == 0)
			{
				kreaResultsUls = new List<LigneResultatsELU>();
				limitState = EnumLimitState.Sls;
			}
			else if (phase.CombinaisonNumber <= combinationResults.ResultatsELU.Count)
			{
				// Combination 2 reads ResultatsELU[1]; a number above the count gives the
				// combination error instead.
				kreaResultsUls =
					KreaProjectProvider.GetFilteredUlsResults(
						combinationResults.ResultatsELU[phase.CombinaisonNumber - 1]);
				limitState = EnumLimitState.Uls;
			}
			else
			{
				error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhaseCombination"),
					phase.Name);
				limitState = EnumLimitState.None;
				return new List<ICircularLoadsSection>();
			}
			// A seismic situation drops the SLS results here, as in the non-combination path below.
			if (combinationResults.ResultatsELS == null || combinationResults.ResultatsELS.Count == 0 ||
			    phase.InitialUlsSituation == EnumUlsSituation.Seismic)
			{
				kreaResultsSls = new List<LigneResultatsELS>();
				// The limit state is built in two steps: the ULS branch sets Uls or Sls,
				// then this step either keeps ULS or drops to None when neither list has data.
				limitState = limitState == EnumLimitState.Sls ? EnumLimitState.None : EnumLimitState.Uls;
			}
			else if (phase.CombinaisonNumber <= combinationResults.ResultatsELS.Count)
			{
				// Uses the same 1-based lookup for the SLS rows; when ULS rows were already found,
				// the state becomes Sls_Uls.
				kreaResultsSls =
					KreaProjectProvider.GetFilteredSlsResults(
						combinationResults.ResultatsELS[phase.CombinaisonNumber - 1]);
				limitState = limitState == EnumLimitState.Uls ? EnumLimitState.Sls_Uls : EnumLimitState.Sls;
			}
			else
			{
				error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhaseCombination"),
					phase.Name);
				limitState = EnumLimitState.None;
				return new List<ICircularLoadsSection>();
			}
		}
		else
		{
			// A plain phase reads the phase's own lists. A null ULS list leaves Sls as a
			// placeholder for the SLS step to settle.
			if (kreaPhasage.Phases[phase.Number].ResultatsELU is not null)
			{
				kreaResultsUls =
					KreaProjectProvider.GetFilteredUlsResults(kreaPhasage.Phases[phase.Number].ResultatsELU);
				limitState = EnumLimitState.Uls;
			}
			else
			{
				kreaResultsUls = new List<LigneResultatsELU>();
				limitState = EnumLimitState.Sls;
			}
			// Seismic phases skip SLS even when it is present. Final states: both lists give
			// Sls_Uls, ULS only gives Uls, SLS only gives Sls, neither gives None.
			if (kreaPhasage.Phases[phase.Number].ResultatsELS is not null &&
			    phase.InitialUlsSituation != EnumUlsSituation.Seismic)
			{
				kreaResultsSls =
					KreaProjectProvider.GetFilteredSlsResults(kreaPhasage.Phases[phase.Number].ResultatsELS);
				limitState = limitState == EnumLimitState.Uls ? EnumLimitState.Sls_Uls : EnumLimitState.Sls;
			}
			else
			{
				kreaResultsSls = new List<LigneResultatsELS>();
				limitState = limitState == EnumLimitState.Sls ? EnumLimitState.None : EnumLimitState.Uls;
			}
		}
		// Reads ResultatsELS even when the SLS list above was replaced by an empty one, so the
		// phase's SLS results must exist here. A passive side on the left (Gauche) gives Left,
		// anything else Right.
		phase.FrontSide = kreaPhasage.Phases[phase.Number].ResultatsELS.CoteButee ==
		                  QuaviFen.Actions.EnumCoteParoi.Gauche
			? EnumSide.Left
			: EnumSide.Right;

		// Merges the two lists as sorted runs. Equal levels give one section holding both torsors;
		// otherwise the row with the higher level goes out alone and only its index moves on. The
		// output stays ordered only if both lists run downward in level. Example: SLS levels 0 and
		// -1 with ULS levels 0, -0.5 and -1 give sections at 0 (both), -0.5 (ULS only) and -1
		// (both).
		var endOfResult = false;
		var indexSls = 0;
		var indexUls = 0;
		// Every force and moment is multiplied by this length in metres, e.g. a moment of 40 with
		// 2.5 m gives 100 kN·m; levels are not scaled.
		var multiplicator = lengthMultiplicator.Meters;
		while (!endOfResult)
		{
			if (indexSls < kreaResultsSls?.Count && indexUls < kreaResultsUls?.Count)
				//Sls on going and Uls on going
			{
				// Levels are compared exactly, so values that differ only by rounding give two
				// one-sided sections. A row with a null level throws, as does any null value read
				// below.
				if (kreaResultsSls[indexSls].Niveau!.Value ==
				    kreaResultsUls[indexUls].Niveau!.Value) //Sls level and uls level are the same
				{
					// A positive moment goes to MyPos and a negative one to MyNeg, keeping its
					// sign, with the other set to zero, e.g. -30 gives MyNeg -30 and MyPos 0.
					// Shear goes to Vx, and Mx and Vy are always zero.
					results.Add(new CircularLoadsSection()
					{
						UlsTorsor = new CircularTorsor
						{
							MxPos = Torque.Zero,
							MxNeg = Torque.Zero,
							MyPos = kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!.Value > 0
								? Torque.FromKilonewtonMeters(kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!
									.Value * multiplicator)
								: Torque.Zero,
							MyNeg = kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!.Value < 0
								? Torque.FromKilonewtonMeters(kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!
									.Value * multiplicator)
								: Torque.Zero,
							Vx = Force.FromKilonewtons(kreaResultsUls[indexUls].ValeurCalculEffortTranchant!
								.Value * multiplicator),
							Vy = Force.Zero,
							N = Force.FromKilonewtons(
								kreaResultsUls[indexUls].ValeurCalculEffortNormal!.Value * multiplicator),
						},
						SlsTorsor = new CircularTorsor
						{
							MxPos = Torque.Zero,
							MxNeg = Torque.Zero,
							MyPos = kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant!.Value > 0
								? Torque.FromKilonewtonMeters(kreaResultsSls[indexSls]
									.ValeurCaracteristiqueMomentFlechissant!.Value * multiplicator)
								: Torque.Zero,
							MyNeg = kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant!.Value < 0
								? Torque.FromKilonewtonMeters(kreaResultsSls[indexSls]
									.ValeurCaracteristiqueMomentFlechissant!.Value * multiplicator)
								: Torque.Zero,
							Vx = Force.FromKilonewtons(kreaResultsSls[indexSls].ValeurCaracteristiqueEffortTranchant!
								.Value * multiplicator),
							Vy = Force.Zero,
							N = Force.FromKilonewtons(
								kreaResultsSls[indexSls].ValeurCaracteristiqueEffortNormal!.Value * multiplicator)
						},
						Level = Length.FromMeters(kreaResultsSls[indexSls].Niveau!.Value)
					});
					indexSls++;
					indexUls++;
				}
				else
				{
					if (kreaResultsSls[indexSls].Niveau!.Value > kreaResultsUls[indexUls].Niveau!.Value)
					{
						AddSlsOnly(ref results, kreaResultsSls, indexSls, multiplicator);
						indexSls++;
					}
					else
					{
						AddUlsOnly(ref results, kreaResultsUls, indexUls, multiplicator);
						indexUls++;
					}
				}
			}
			else if (indexSls < kreaResultsSls?.Count) //Only Sls on going
			{
				AddSlsOnly(ref results, kreaResultsSls, indexSls, multiplicator);
				indexSls++;
			}
			else if (indexUls < kreaResultsUls?.Count) //Only Uls on going
			{
				AddUlsOnly(ref results, kreaResultsUls, indexUls, multiplicator);
				indexUls++;
			}
			else //At end for both sls an uls results
			{
				// Stops only after both indices have passed the ends of their lists; two empty
				// lists give no sections.
				endOfResult = true;
			}
		}
		// Runs on the finished list, including the one-sided sections whose other torsor was built
		// by default.
		LoadsSectionsHelpers.InterpolateEmptyTorsors(results);
		// An empty error string signals success.
		error = "";
		return results;
	}

	/// <summary>
	/// From remote source, provides a list of loads sections
	/// </summary>
	/// <returns>list of loads sections</returns>
	public IList<ILoadsSection> GetResults(IPhase phase, Length lengthMultiplicator, out string error,
		out EnumLimitState limitState)
	{
		if (_kreaProject is null)
		{
			error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhase"), phase.Name);
			limitState = EnumLimitState.None;
			return new List<ILoadsSection>();
		}

		// Applies the same wall rule and phase-number checks as GetCircularResults.
		var kreaPhasage = (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || !IsDoubleWall
			? _kreaProject.DonneesProjet1
			: _kreaProject.DonneesProjet2)?.Phasage;
		if (phase.Number >= kreaPhasage.Phases.Count || !kreaPhasage.Phases[phase.Number].HasResults(false))
		{
			error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhase"), phase.Name);
			limitState = EnumLimitState.None;
			return new List<ILoadsSection>();
		}

		var results = new List<ILoadsSection>();

		List<LigneResultatsELU> kreaResultsUls;
		// Combination numbers are not read here: the phase's own ULS and SLS lists are always
		// used.
		if (kreaPhasage.Phases[phase.Number].ResultatsELU is not null)
		{
			kreaResultsUls = KreaProjectProvider.GetFilteredUlsResults(kreaPhasage.Phases[phase.Number].ResultatsELU);
			limitState = EnumLimitState.Uls;
		}
		else
		{
			kreaResultsUls = new List<LigneResultatsELU>();
			limitState = EnumLimitState.Sls;
		}
		List<LigneResultatsELS> kreaResultsSls;
		if (kreaPhasage.Phases[phase.Number].ResultatsELS is not null &&
		    phase.InitialUlsSituation != EnumUlsSituation.Seismic)
		{
			kreaResultsSls = KreaProjectProvider.GetFilteredSlsResults(kreaPhasage.Phases[phase.Number].ResultatsELS);
			limitState = limitState == EnumLimitState.Uls ? EnumLimitState.Sls_Uls : EnumLimitState.Sls;
		}
		else
		{
			kreaResultsSls = new List<LigneResultatsELS>();
			// Unlike GetCircularResults, this never drops to None: with no ULS and no SLS the
			// state stays Sls.
			limitState = limitState == EnumLimitState.Uls ? EnumLimitState.Uls : EnumLimitState.Sls;
		}
		// Reads ResultatsELS even when the SLS list above was replaced by an empty one, so the
		// phase's SLS results must exist here. A passive side on the left (Gauche) gives Left,
		// anything else Right.
		phase.FrontSide = kreaPhasage.Phases[phase.Number].ResultatsELS.CoteButee ==
		                  QuaviFen.Actions.EnumCoteParoi.Gauche
			? EnumSide.Left
			: EnumSide.Right;

		var endOfResult = false;
		var indexSls = 0;
		var indexUls = 0;
		var multiplicator = lengthMultiplicator.Meters;
		// Uses the same level merge as GetCircularResults, but builds flat Torsor sections whose
		// MPos and MNeg split the signed moment.
		while (!endOfResult)
		{
			if (indexSls < kreaResultsSls?.Count && indexUls < kreaResultsUls?.Count)//Sls on going and Uls on going
			{
				if (kreaResultsSls[indexSls].Niveau!.Value ==
				    kreaResultsUls[indexUls].Niveau!.Value) //Sls level and uls level are the same
				{
					// The ULS torsor is the first constructor argument and the SLS torsor the
					// second; the two flat Add helpers keep this order, with a default torsor in
					// the empty slot.
					results.Add(new LoadsSection(
						new Torsor
						{
							MPos = kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!.Value > 0
								? Torque.FromKilonewtonMeters(kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!
									.Value * multiplicator)
								: Torque.Zero,
							MNeg = kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!.Value < 0
								? Torque.FromKilonewtonMeters(kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!
									.Value * multiplicator)
								: Torque.Zero,
							V = Force.FromKilonewtons(kreaResultsUls[indexUls].ValeurCalculEffortTranchant!.Value *
							                          multiplicator),
							N = Force.FromKilonewtons(
								kreaResultsUls[indexUls].ValeurCalculEffortNormal!.Value * multiplicator),
						},
						new Torsor
						{
							MPos = kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant!.Value > 0
								? Torque.FromKilonewtonMeters(kreaResultsSls[indexSls]
									.ValeurCaracteristiqueMomentFlechissant!.Value * multiplicator)
								: Torque.Zero,
							MNeg = kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant!.Value < 0
								? Torque.FromKilonewtonMeters(kreaResultsSls[indexSls]
									.ValeurCaracteristiqueMomentFlechissant!.Value * multiplicator)
								: Torque.Zero,
							V = Force.FromKilonewtons(kreaResultsSls[indexSls].ValeurCaracteristiqueEffortTranchant!
								.Value * multiplicator),
							N = Force.FromKilonewtons(
								kreaResultsSls[indexSls].ValeurCaracteristiqueEffortNormal!.Value * multiplicator)
						})
					{Level = Length.FromMeters(kreaResultsSls[indexSls].Niveau!.Value)});
					indexSls++;
					indexUls++;
				}
				else
				{
					if (kreaResultsSls[indexSls].Niveau!.Value > kreaResultsUls[indexUls].Niveau!.Value)
					{
						AddSlsOnly(ref results, kreaResultsSls, indexSls, multiplicator);
						indexSls++;
					}
					else
					{
						AddUlsOnly(ref results, kreaResultsUls, indexUls, multiplicator);
						indexUls++;
					}
				}
			}
			else if (indexSls < kreaResultsSls?.Count) //Only Sls on going
			{
				AddSlsOnly(ref results, kreaResultsSls, indexSls, multiplicator);
				indexSls++;
			}
			else if (indexUls < kreaResultsUls?.Count) //Only Uls on going
			{
				AddUlsOnly(ref results, kreaResultsUls, indexUls, multiplicator);
				indexUls++;
			}
			else //At end for both sls an uls results
			{
				endOfResult = true;
			}
		}
		LoadsSectionsHelpers.InterpolateEmptyTorsors(results);
		error = "";
		return results;
	}


	/// <summary>
	/// Add ULS only section to results
	/// </summary>
	private static void AddUlsOnly(ref List<ILoadsSection> results, List<LigneResultatsELU> kreaResultsUls, int indexUls,
		double multiplicator)
	{
		// Builds a section at the ULS row's level with a default SLS torsor. A positive moment
		// goes to MPos, a negative one to MNeg keeping its sign, and a zero moment leaves both at
		// zero.
		results.Add(new LoadsSection(new Torsor
		{
			MPos = kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!.Value > 0
				? Torque.FromKilonewtonMeters(
					kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!.Value * multiplicator)
				: Torque.FromKilonewtonMeters(0),
			MNeg = kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!.Value < 0
				? Torque.FromKilonewtonMeters(
					kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!.Value * multiplicator)
				: Torque.FromKilonewtonMeters(0),
			V = Force.FromKilonewtons(kreaResultsUls[indexUls].ValeurCalculEffortTranchant!.Value * multiplicator),
			N = Force.FromKilonewtons(kreaResultsUls[indexUls].ValeurCalculEffortNormal!.Value *
			                          multiplicator)
		}, new Torsor())
		{ Level = Length.FromMeters(kreaResultsUls[indexUls].Niveau!.Value) });
	}

	/// <summary>
	/// Adds ULS only section to results
	/// </summary>
	private static void AddUlsOnly(ref List<ICircularLoadsSection> results, List<LigneResultatsELU> kreaResultsUls,
		int indexUls, double multiplicator)
	{
		// In this circular form, My and Vx carry the scaled ULS values, Mx and Vy stay zero, and
		// the SLS torsor is built by default.
		results.Add(new CircularLoadsSection()
		{
			UlsTorsor = new CircularTorsor
			{
				MxPos = Torque.Zero,
				MxNeg = Torque.Zero,
				MyPos = kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!.Value > 0
					? Torque.FromKilonewtonMeters(kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!.Value *
					                              multiplicator)
					: Torque.FromKilonewtonMeters(0),
				MyNeg = kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!.Value < 0
					? Torque.FromKilonewtonMeters(kreaResultsUls[indexUls].ValeurCalculMomentFlechissant!.Value *
					                              multiplicator)
					: Torque.FromKilonewtonMeters(0),
				Vx = Force.FromKilonewtons(kreaResultsUls[indexUls].ValeurCalculEffortTranchant!.Value * multiplicator),
				Vy = Force.Zero,
				N = Force.FromKilonewtons(kreaResultsUls[indexUls].ValeurCalculEffortNormal!.Value * multiplicator)
			},
			SlsTorsor = new CircularTorsor(),
			Level = Length.FromMeters(kreaResultsUls[indexUls].Niveau!.Value)
		});
	}

	/// <summary>
	/// Add SLS only section to results
	/// </summary>
	private static void AddSlsOnly(ref List<ILoadsSection> results, List<LigneResultatsELS> kreaResultsSls, int indexSls,
		double multiplicator)
	{
		// Mirrors the flat AddUlsOnly: the default torsor takes the first, ULS, slot, and the
		// level comes from the SLS row.
		results.Add(new LoadsSection(new Torsor(),
				new Torsor
				{
					MPos = kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant!.Value > 0
						? Torque.FromKilonewtonMeters(
							kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant!.Value * multiplicator)
						: Torque.FromKilonewtonMeters(0),
					MNeg = kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant!.Value < 0
						? Torque.FromKilonewtonMeters(
							kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant!.Value * multiplicator)
						: Torque.FromKilonewtonMeters(0),
					V = Force.FromKilonewtons(kreaResultsSls[indexSls].ValeurCaracteristiqueEffortTranchant!
						.Value * multiplicator),
					N = Force.FromKilonewtons(kreaResultsSls[indexSls].ValeurCaracteristiqueEffortNormal!
						.Value * multiplicator)
				})
			{ Level = Length.FromMeters(kreaResultsSls[indexSls].Niveau!.Value) });
	}

	/// <summary>
	/// Add SLS only section to results
	/// </summary>
	private static void AddSlsOnly(ref List<ICircularLoadsSection> results, List<LigneResultatsELS> kreaResultsSls, int indexSls, double multiplicator)
	{
		// Builds a circular SLS-only section: the ULS torsor is built by default, and the SLS one
		// carries My and Vx scaled by the multiplicator.
		results.Add(new CircularLoadsSection()
		{
			UlsTorsor = new CircularTorsor(),
			SlsTorsor = new CircularTorsor
			{
				MxPos = Torque.Zero,
				MxNeg = Torque.Zero,
				MyPos = kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant!.Value > 0
					? Torque.FromKilonewtonMeters(
						kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant!.Value * multiplicator)
					: Torque.FromKilonewtonMeters(0),
				MyNeg = kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant!.Value < 0
					? Torque.FromKilonewtonMeters(
						kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant!.Value * multiplicator)
					: Torque.FromKilonewtonMeters(0),
				Vx = Force.FromKilonewtons(kreaResultsSls[indexSls].ValeurCaracteristiqueEffortTranchant!
					.Value * multiplicator),
				Vy = Force.Zero,
				N = Force.FromKilonewtons(kreaResultsSls[indexSls].ValeurCaracteristiqueEffortNormal!.Value *
				                          multiplicator)
			},
			Level = Length.FromMeters(kreaResultsSls[indexSls].Niveau!.Value)
		});
	}
}
