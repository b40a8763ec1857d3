using UnitsNet;

namespace KernelReinforcedConcrete.Circular.UlsFlexural;

/// <summary>
/// The ULS strain diagrams of the section (pivots A, B, C along the five regions) with the
/// resisting efforts of each, and the neutral axis under the applied axial force.
/// </summary>
public class CircularUlsFlexuralResults {
	public NeutralAxis NeutralAxis {
		get;
		set;
	}

	public List<CircularUlsStrainDiagramResults> ResultsPerStrainDiagram {
		get;
		set;
	} = [];
}

/// <summary>
/// One ULS strain diagram and the axial force and moment the section resists under it. The
/// moment of an inversed diagram (bending in the opposite direction) is negative.
/// </summary>
public class CircularUlsStrainDiagramResults {
	public StrainDiagram StrainDiagram {
		get;
		set;
	}

	public EnumPivot Pivot {
		get;
		set;
	}

	public EnumRegion Region {
		get;
		set;
	}

	public bool IsInversed {
		get;
		set;
	}

	public Force N {
		get;
		set;
	}

	public Torque M {
		get;
		set;
	}
}
