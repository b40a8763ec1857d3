using System;
using CommonServiceLocator;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using UnitsNet;
using Unity;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// Paramètres de calcul associés à un <see cref="ISectionCalculationParameters"/>.
/// </summary>
[Serializable]
public class SectionCalculationParameters : DesignParameters, ISectionCalculationParameters {
	#region Constructeurs

	/// <summary>
	/// Unity resolves this parameterless constructor, which fills every reference member with a
	/// fresh default object.
	/// </summary>
	[InjectionConstructor]
	public SectionCalculationParameters() {
		SteelPositionModule1 = new SteelPositions();
		CrackOpeningInputParameters = new CrackOpeningInputParameters();
		LoadSection = new LoadsSection();
		PracticalSteelSectionsSet = new SteelSectionsSet();
	}

	/// <summary>
	/// WkMaxLeft and WkMaxRight are not set here and keep their zero defaults.
	/// </summary>
	public SectionCalculationParameters(EnumBendingMode bendingMode, ISteelPositions steelPosition, EnumUlsSituation ulsSituation, EnumSlsSituation slsSituation, EnumLimitState limitState, Pressure slsSigmaLeft,
		Pressure slsSigmaRight, ICrackOpeningInputParameters crackOpeningInputParameters) {
		BendingMode = bendingMode;
		SteelPositionModule1 = steelPosition;
		UlsSituation = ulsSituation;
		SlsSituation = slsSituation;
		LimitState = limitState;
		SlsSigmaLeft = slsSigmaLeft;
		SlsSigmaRight = slsSigmaRight;
		CrackOpeningInputParameters = crackOpeningInputParameters;
		LoadSection = new LoadsSection();
		PracticalSteelSectionsSet = new SteelSectionsSet();
	}

	/// <summary>
	/// LoadSection is rebuilt through its copy constructor. SteelPositionModule1,
	/// CrackOpeningInputParameters and PracticalSteelSectionsSet end up as the same objects as the
	/// source's, so later edits to them affect both instances. LimitState, WkMaxLeft and WkMaxRight
	/// are not copied.
	/// </summary>
	public SectionCalculationParameters(ISectionCalculationParameters designParameters) {
		BendingMode = designParameters.BendingMode;
		LoadSection = new LoadsSection(designParameters.LoadSection);
		SteelPositionModule1 = ServiceLocator.Current.GetInstance<ISteelPositions>();
		SteelPositionModule1 = designParameters.SteelPositionModule1;
		UlsSituation = designParameters.UlsSituation;
		SlsSituation = designParameters.SlsSituation;
		SlsSigmaLeft = designParameters.SlsSigmaLeft;
		SlsSigmaRight = designParameters.SlsSigmaRight;
		CrackOpeningInputParameters = new CrackOpeningInputParameters {
			CrackOpeningRequested = designParameters.CrackOpeningInputParameters.CrackOpeningRequested,
			EquivalentDiametersSet = designParameters.CrackOpeningInputParameters.EquivalentDiametersSet
		};
		CrackOpeningInputParameters = designParameters.CrackOpeningInputParameters;
		PracticalSteelSectionsSet = designParameters.PracticalSteelSectionsSet;
	}
	#endregion

	public EnumBendingMode BendingMode { get; set; }
	public ICrackOpeningInputParameters CrackOpeningInputParameters { get; set; }
	/// <summary>
	/// The stress and crack-width limits start at zero until a caller assigns them (UnitsNet 5 takes no NaN).
	/// </summary>
	public Pressure SlsSigmaLeft { get; set; } = Pressure.Zero;
	public Pressure SlsSigmaRight { get; set; } = Pressure.Zero;
	public Length WkMaxLeft { get; set; } = Length.Zero;
	public Length WkMaxRight { get; set; } = Length.Zero;
	public EnumLimitState LimitState { get; set; }

	public ISteelSectionsSet PracticalSteelSectionsSet { get; set; }
	public ILoadsSection LoadSection { get; set; }
	public ISteelPositions SteelPositionModule1 { get; set; }
}
