namespace KernelReinforcedConcrete.Circular.SlsFlexural {
/// <summary>
/// SLS stress diagram under the applied torsor, and the limit diagram: same axial force and
/// direction, with the largest moment for which no allowed stress is exceeded.
/// </summary>
public class CircularSlsFlexuralSingleDiagramResults {
	public SlsStressDiagram SlsStressDiagram {
		get;
		set;
	}

	public SlsStressDiagram SlsStressLimitDiagram {
		get;
		set;
	}
}
}
