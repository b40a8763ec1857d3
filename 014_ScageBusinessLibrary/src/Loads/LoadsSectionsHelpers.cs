/*
 * Prepares lists of load sections, plain and circular, for a level range or for missing loads.
 * ClampToLevelRange sorts sections from top to bottom, adds interpolated sections at the bounds
 * through InsertBoundaryIfNeeded and Interpolate, then drops sections outside the bounds.
 * InterpolateEmptyTorsors fills empty SLS and ULS torsors in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ScageBusinessLibrary.Loads;

public static class LoadsSectionsHelpers
{
	/// <summary>
	/// In meters, so 1 mm: closer levels count as equal, and bounds are widened by it when
	/// filtering.
	/// </summary>
	private const double LevelTolerance = 0.001;

	/// <summary>
	/// Returns the same list instance when it is null, empty or no bound is given; otherwise a new
	/// list, highest level first, sharing the original section objects.
	/// </summary>
	public static IList<ILoadsSection> ClampToLevelRange(IList<ILoadsSection> sections, double? zTop, double? zBottom)
	{
		if (sections == null || sections.Count == 0 || (!zTop.HasValue && !zBottom.HasValue))
		{
			return sections;
		}
		// InsertBoundaryIfNeeded relies on this descending order; the caller's list itself is not
		// reordered.
		List<ILoadsSection> list = sections.OrderByDescending((ILoadsSection s) => s.Level.Meters).ToList();
		if (zTop.HasValue)
		{
			InsertBoundaryIfNeeded(list, zTop.Value);
		}
		if (zBottom.HasValue)
		{
			InsertBoundaryIfNeeded(list, zBottom.Value);
		}
		// Example: levels 10, 5, 0 with zTop 7 and no zBottom insert a section at 7, then 10 is
		// dropped, leaving 7, 5, 0. A bound outside the list's span inserts nothing.
		return list.Where((ILoadsSection s) => (!zTop.HasValue || s.Level.Meters <= zTop.Value + LevelTolerance) && (!zBottom.HasValue || s.Level.Meters >= zBottom.Value - LevelTolerance)).ToList();
	}

	public static IList<ICircularLoadsSection> ClampToLevelRange(IList<ICircularLoadsSection> sections, double? zTop, double? zBottom)
	{
		if (sections == null || sections.Count == 0 || (!zTop.HasValue && !zBottom.HasValue))
		{
			return sections;
		}
		List<ICircularLoadsSection> list = sections.OrderByDescending((ICircularLoadsSection s) => s.Level.Meters).ToList();
		if (zTop.HasValue)
		{
			InsertBoundaryIfNeeded(list, zTop.Value);
		}
		if (zBottom.HasValue)
		{
			InsertBoundaryIfNeeded(list, zBottom.Value);
		}
		return list.Where((ICircularLoadsSection s) => (!zTop.HasValue || s.Level.Meters <= zTop.Value + LevelTolerance) && (!zBottom.HasValue || s.Level.Meters >= zBottom.Value - LevelTolerance)).ToList();
	}

	/// <summary>
	/// Adds a section only where level lies strictly between two neighbours; a level within
	/// tolerance of an existing section, or outside the span, changes nothing.
	/// </summary>
	private static void InsertBoundaryIfNeeded(List<ILoadsSection> sorted, double level)
	{
		if (sorted.Any((ILoadsSection s) => Math.Abs(s.Level.Meters - level) < LevelTolerance))
		{
			return;
		}
		for (int i = 0; i < sorted.Count - 1; i++)
		{
			ILoadsSection upperSection = sorted[i];
			ILoadsSection lowerSection = sorted[i + 1];
			if (upperSection.Level.Meters > level && level > lowerSection.Level.Meters)
			{
				// Interpolates from the lower section to the upper one: levels 5 and 10 with a
				// bound at 7 give fraction (7-5)/(10-5) = 0.4. Level is set afterwards because the
				// injection constructor sets it to zero.
				LoadsSection item = new LoadsSection(Interpolate(level, lowerSection.Level.Meters, upperSection.Level.Meters, lowerSection.Uls, upperSection.Uls), Interpolate(level, lowerSection.Level.Meters, upperSection.Level.Meters, lowerSection.Sls, upperSection.Sls))
				{
					Level = UnitsNet.Length.FromMeters(level)
				};
				sorted.Insert(i + 1, item);
				break;
			}
		}
	}

	private static void InsertBoundaryIfNeeded(List<ICircularLoadsSection> sorted, double level)
	{
		if (sorted.Any((ICircularLoadsSection s) => Math.Abs(s.Level.Meters - level) < LevelTolerance))
		{
			return;
		}
		for (int i = 0; i < sorted.Count - 1; i++)
		{
			ICircularLoadsSection upperSection = sorted[i];
			ICircularLoadsSection lowerSection = sorted[i + 1];
			if (upperSection.Level.Meters > level && level > lowerSection.Level.Meters)
			{
				// The inserted section takes the Number of the section below it.
				CircularLoadsSection item = new CircularLoadsSection
				{
					Number = lowerSection.Number,
					Level = UnitsNet.Length.FromMeters(level),
					SlsTorsor = Interpolate(level, lowerSection.Level.Meters, upperSection.Level.Meters, lowerSection.SlsTorsor, upperSection.SlsTorsor),
					UlsTorsor = Interpolate(level, lowerSection.Level.Meters, upperSection.Level.Meters, lowerSection.UlsTorsor, upperSection.UlsTorsor)
				};
				sorted.Insert(i + 1, item);
				break;
			}
		}
	}

	/// <summary>
	/// Assumes at least one section and uses the list order as given, without sorting. An empty
	/// torsor at either end becomes all zeros and non-empty, so every interior gap has a non-empty
	/// section on both sides.
	/// </summary>
	public static void InterpolateEmptyTorsors(IList<ICircularLoadsSection> loadsSections)
	{
		if (loadsSections[0].SlsTorsor.IsEmpty)
		{
			loadsSections[0].SlsTorsor.FillWith(0.0);
		}
		if (loadsSections[0].UlsTorsor.IsEmpty)
		{
			loadsSections[0].UlsTorsor.FillWith(0.0);
		}
		if (loadsSections[loadsSections.Count - 1].SlsTorsor.IsEmpty)
		{
			loadsSections[loadsSections.Count - 1].SlsTorsor.FillWith(0.0);
		}
		if (loadsSections[loadsSections.Count - 1].UlsTorsor.IsEmpty)
		{
			loadsSections[loadsSections.Count - 1].UlsTorsor.FillWith(0.0);
		}
		// num and num2 hold the index of the last non-empty SLS and ULS torsor; flag and flag2
		// record that an empty one was seen. They are never reset, but with no gap the range
		// num+1..i-1 is empty.
		int num = 0;
		int num2 = 0;
		bool flag = false;
		bool flag2 = false;
		for (int i = 1; i < loadsSections.Count; i++)
		{
			if (loadsSections[i].SlsTorsor.IsEmpty)
			{
				flag = true;
			}
			else
			{
				if (flag)
				{
					for (int j = num + 1; j < i; j++)
					{
						// Each empty torsor is replaced by a new one. Example: levels 0, 1, 2, 3
						// with sections 1 and 2 empty give fractions 1/3 and 2/3 between sections
						// 0 and 3.
						loadsSections[j].SlsTorsor = Interpolate(loadsSections[j].Level.Value, loadsSections[num].Level.Value, loadsSections[i].Level.Value, loadsSections[num].SlsTorsor, loadsSections[i].SlsTorsor);
					}
				}
				num = i;
			}
			if (loadsSections[i].UlsTorsor.IsEmpty)
			{
				flag2 = true;
			}
			else
			{
				if (flag2)
				{
					for (int k = num2 + 1; k < i; k++)
					{
						loadsSections[k].UlsTorsor = Interpolate(loadsSections[k].Level.Value, loadsSections[num2].Level.Value, loadsSections[i].Level.Value, loadsSections[num2].UlsTorsor, loadsSections[i].UlsTorsor);
					}
				}
				num2 = i;
			}
		}
	}

	public static void InterpolateEmptyTorsors(IList<ILoadsSection> loadsSections)
	{
		if (loadsSections[0].Sls.IsEmpty)
		{
			loadsSections[0].Sls.FillWith(0.0);
		}
		if (loadsSections[0].Uls.IsEmpty)
		{
			loadsSections[0].Uls.FillWith(0.0);
		}
		if (loadsSections[loadsSections.Count - 1].Sls.IsEmpty)
		{
			loadsSections[loadsSections.Count - 1].Sls.FillWith(0.0);
		}
		if (loadsSections[loadsSections.Count - 1].Uls.IsEmpty)
		{
			loadsSections[loadsSections.Count - 1].Uls.FillWith(0.0);
		}
		int num = 0;
		int num2 = 0;
		bool flag = false;
		bool flag2 = false;
		for (int i = 1; i < loadsSections.Count; i++)
		{
			if (loadsSections[i].Sls.IsEmpty)
			{
				flag = true;
			}
			else
			{
				if (flag)
				{
					for (int j = num + 1; j < i; j++)
					{
						loadsSections[j].Sls = Interpolate(loadsSections[j].Level.Value, loadsSections[num].Level.Value, loadsSections[i].Level.Value, loadsSections[num].Sls, loadsSections[i].Sls);
					}
				}
				num = i;
			}
			if (loadsSections[i].Uls.IsEmpty)
			{
				flag2 = true;
			}
			else
			{
				if (flag2)
				{
					for (int k = num2 + 1; k < i; k++)
					{
						loadsSections[k].Uls = Interpolate(loadsSections[k].Level.Value, loadsSections[num2].Level.Value, loadsSections[i].Level.Value, loadsSections[num2].Uls, loadsSections[i].Uls);
					}
				}
				num2 = i;
			}
		}
	}

	/// <summary>
	/// Linear interpolation with fraction (atPoint-startPoint)/(endPoint-startPoint), not clamped,
	/// so a point outside the two extrapolates. Only N, MPos, MNeg and V are interpolated; the
	/// Pos/Neg N and V values keep the new Torsor's defaults. The result is non-empty even if both
	/// inputs were empty.
	/// </summary>
	public static ITorsor Interpolate(double atPoint, double startPoint, double endPoint, ITorsor startValues, ITorsor endValues)
	{
		if (startPoint == endPoint)
		{
			return startValues.GetClone();
		}
		double num = (atPoint - startPoint) / (endPoint - startPoint);
		return new Torsor
		{
			MNeg = startValues.MNeg + num * (endValues.MNeg - startValues.MNeg),
			MPos = startValues.MPos + num * (endValues.MPos - startValues.MPos),
			N = startValues.N + num * (endValues.N - startValues.N),
			V = startValues.V + num * (endValues.V - startValues.V)
		};
	}

	/// <summary>
	/// Same linear rule as above. Equal points give a clone of the start values. The Pos/Neg N, Vx
	/// and Vy values are not interpolated and stay zero from the constructor.
	/// </summary>
	public static ICircularTorsor Interpolate(double atPoint, double startPoint, double endPoint, ICircularTorsor startValues, ICircularTorsor endValues)
	{
		if (startPoint == endPoint)
		{
			return startValues.GetClone();
		}
		double num = (atPoint - startPoint) / (endPoint - startPoint);
		return new CircularTorsor
		{
			N = startValues.N + num * (endValues.N - startValues.N),
			MxPos = startValues.MxPos + num * (endValues.MxPos - startValues.MxPos),
			MxNeg = startValues.MxNeg + num * (endValues.MxNeg - startValues.MxNeg),
			MyPos = startValues.MyPos + num * (endValues.MyPos - startValues.MyPos),
			MyNeg = startValues.MyNeg + num * (endValues.MyNeg - startValues.MyNeg),
			Vx = startValues.Vx + num * (endValues.Vx - startValues.Vx),
			Vy = startValues.Vy + num * (endValues.Vy - startValues.Vy)
		};
	}
}
