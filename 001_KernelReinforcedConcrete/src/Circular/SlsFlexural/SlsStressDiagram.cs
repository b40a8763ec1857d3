using ScageBusinessLibrary.Loads;
using UnitsNet;

namespace KernelReinforcedConcrete.Circular.SlsFlexural {
/// <summary>
/// Elastic SLS stress state of a cracked circular section: the concrete stress line, the stresses
/// at the extreme fibres and steel levels, and the efforts the stresses add up to. Stresses are
/// positive in compression; steel stresses are αE times the concrete line at the steel level.
/// </summary>
public class SlsStressDiagram {
	/// <summary>
	/// True when the diagram bends the section in the opposite direction (compressed side at the
	/// bottom).
	/// </summary>
	public bool IsInversed {
		get;
		set;
	}

	public SlsStressDiagramLine SlsStressDiagramLine {
		get;
		set;
	}

	/// <summary>
	/// Concrete at the top and bottom fibres (read from the line, tension negative), steel at the
	/// highest and lowest steel levels.
	/// </summary>
	public SlsMaterialStressSet MaterialStressSet {
		get;
		set;
	} = new();

	public SlsMaterialExtremumStress MaterialExtremumStress {
		get;
		set;
	} = new();

	public IResistantResultantTorsor TotalResistantEfforts {
		get;
		set;
	}
}

public class SlsMaterialStressSet {
	public SlsTopBottomStress Concrete {
		get;
		set;
	} = new();

	public SlsTopBottomStress Steel {
		get;
		set;
	} = new();
}

public class SlsTopBottomStress {
	public Pressure Top {
		get;
		set;
	}

	public Pressure Bottom {
		get;
		set;
	}
}

public class SlsMaterialExtremumStress {
	public SlsExtremumStress Concrete {
		get;
		set;
	} = new();

	public SlsExtremumStress Steel {
		get;
		set;
	} = new();
}

public class SlsExtremumStress {
	public Pressure Maximum {
		get;
		set;
	}

	public Pressure Minimum {
		get;
		set;
	}
}
}
