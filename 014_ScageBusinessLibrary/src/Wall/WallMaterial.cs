using System;
using ScageBusinessLibrary.CalcParameters;
using System.Collections.Generic;
using ScageBusinessLibrary.Shared;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// Représente les matériaux et pramètres d'un mur.
/// </summary>
[Serializable]
public class WallMaterial : IWallMaterial {
	public StandardAnnexEnum StandardAnnex { get; set; }

	/// <summary>
	/// The partial factor dictionary built here is the same instance handed to
	/// ConcreteDesignParameters, so edits through either are seen by both.
	/// </summary>
	public WallMaterial(IConcrete concrete, ISteel steel) {
		Concrete = concrete;
		Steel = steel;
		PartialFactors = PartialFactorsDefaultValuesProvider.GetNewDefaultValuesDictionnary();
		// Passing this lets the concrete parameters read StandardAnnex when the values are
		// evaluated.
		ConcreteDesignParameters = new ConcreteDesignParameters(concrete, this, PartialFactors);
	}

	public IConcrete Concrete {
		get;
	}

	public IConcreteDesignParameters ConcreteDesignParameters {
		get;
	}

	public ISteel Steel {
		get;
	}

	public IDictionary<Enum, IPartialFactorSet> PartialFactors {
		get;
	}

	/// <summary>
	/// StandardAnnex is updated here as well, so FckStar stays consistent with the chosen annex.
	/// </summary>
	public void ChangeNationalAnnex(StandardAnnexEnum annex) {
		StandardAnnex = annex;
		ConcreteDesignParameters.ChangeNationalAnnex(annex);
		Steel.ChangeNationalAnnex(annex);
	}
}
