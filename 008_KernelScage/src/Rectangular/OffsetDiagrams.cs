/*
 * Holds an offset and three load-result lists (reference, up, down). The constructor starts each
 * list empty, so callers can add to them at once.
 */
using ScageBusinessLibrary.Results;
using UnitsNet;

namespace KernelScage.Rectangular;

internal class OffsetDiagrams : IOffsetDiagrams
{
	public OffsetDiagrams()
	{
		UpDiagram = [];
		RefDiagram = [];
		DownDiagram = [];
	}

	public Length Offset { get; internal set; }
	public List<ILoadsSectionResults> RefDiagram { get; internal set; }
	public List<ILoadsSectionResults> UpDiagram { get; internal set; }
	public List<ILoadsSectionResults> DownDiagram { get; internal set; }
}
