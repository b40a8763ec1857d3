/*
 * Four named boundary points of a T section's ULS flexural analysis, each a status result, and
 * four lines, each stored as a number paired with a force.
 */
using UnitsNet;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralCalculation {
public interface ITSectionBoundaryPointsAndLines {
	ITSectionUlsFlexuralStatusResults PointD {
		get;
		set;
	}
	ITSectionUlsFlexuralStatusResults PointE {
		get;
		set;
	}
	ITSectionUlsFlexuralStatusResults PointF {
		get;
		set;
	}
	ITSectionUlsFlexuralStatusResults PointO {
		get;
		set;
	}
	Tuple<double, Force> LineD {
		get;
		set;
	}
	Tuple<double, Force> LineE {
		get;
		set;
	}
	Tuple<double, Force> LineF {
		get;
		set;
	}
	Tuple<double, Force> LineOF {
		get;
		set;
	}
}
}
