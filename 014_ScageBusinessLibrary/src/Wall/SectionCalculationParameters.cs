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
	/// LoadSection is rebuilt through its copy constructor; SteelPositionModule1,
	/// CrackOpeningInputParameters and PracticalSteelSectionsSet (null stays null) are new objects
	/// holding the source's values, so later edits to them leave the source alone. The equivalent
	/// diameters set is carried over by reference. LimitState, WkMaxLeft and WkMaxRight are not copied.
	/// </summary>
	public SectionCalculationParameters(ISectionCalculationParameters designParameters) {
		BendingMode = designParameters.BendingMode;
		LoadSection = new LoadsSection(designParameters.LoadSection);
		SteelPositionModule1 = ServiceLocator.Current.GetInstance<ISteelPositions>();
		SteelPositionModule1.Dbottom = designParameters.SteelPositionModule1.Dbottom;
		SteelPositionModule1.Dtop = designParameters.SteelPositionModule1.Dtop;
		UlsSituation = designParameters.UlsSituation;
		SlsSituation = designParameters.SlsSituation;
		SlsSigmaLeft = designParameters.SlsSigmaLeft;
		SlsSigmaRight = designParameters.SlsSigmaRight;
		CrackOpeningInputParameters = new CrackOpeningInputParameters {
			CrackOpeningRequested = designParameters.CrackOpeningInputParameters.CrackOpeningRequested,
			EquivalentDiametersSet = designParameters.CrackOpeningInputParameters.EquivalentDiametersSet
		};
		PracticalSteelSectionsSet = designParameters.PracticalSteelSectionsSet?.Copy();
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
