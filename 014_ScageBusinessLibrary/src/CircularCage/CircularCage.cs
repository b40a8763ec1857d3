/*
 * Models a reinforcement cage for a circular wall section and derives its steel-to-concrete ratio
 * and average bar section from its elements' bars and zones. User-defined levels live in the
 * inherited PersonnalizedLevels list, with a name list matched to it by index. A selected level is
 * kept, and the add, remove and update methods keep it pointing at an existing level. CopyFrom
 * rebuilds properties, concreting columns, levels, names and elements from another cage, copying
 * child objects with this cage as their new parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary.SharedCage;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Shared;
using UnitsNet;
using Unity;

namespace ScageBusinessLibrary.CircularCage
{
    public class CircularCage :
		Cage<ICircularCageElement, ICircularTransversalZone, ICircularLongitudinalBar>,
		ICircularCage
	{
        /// <summary>
        /// Null when no custom level is selected (0 m is a level). It is reset to null whenever the last level
        /// is removed.
        /// </summary>
        public Length? SelectedPersonnalizedLevel { get; set; }

		public CircularCage(ICircularSectionGeometry geom)
		{
			WallGeom = geom;
			CageProperties = new CircularCageProperties(this);
			PersonnalizedLevelNames = new();
		}

		public ICircularSectionGeometry WallGeom { get; }


		public ICircularCageProperties CageProperties { get; set; }

		public List<string> PersonnalizedLevelNames { get; }

		/// <summary>
		/// Gives mass per unit of concrete volume, where the volume is a full cylinder π(D/2)² ×
		/// height. Example: a 1 m diameter and 10 m height give 7.854 m³, so 785.4 kg of steel
		/// gives 100 kg/m³.
		/// </summary>
		public override double SteelConcreteRatio => GetMass().Kilograms / (Math.Pow(WallGeom.Diameter.Meters / 2, 2) * Math.PI * GetHeight().Meters);

		/// <summary>
		/// Circular bar positions come from each bar's PolarAngle and EdgeDistance, which
		/// CircularLongitudinalBar.CreateBarsUsingWizard sets, so nothing is recomputed here.
		/// </summary>
		public override void ComputeBarPositions()
		{
			return;
		}

		/// <summary>
		/// Adds the level with an empty name, so the name list grows together with the level list.
		/// </summary>
		public void AddPersonnalizedLevel(Length level)
		{
			AddPersonnalizedLevel(level, "");
		}

		public void AddPersonnalizedLevel(Length level, string name)
		{
			// A level already present by Length equality is ignored along with its name, so
			// neither list gets a duplicate from this method.
			if (PersonnalizedLevels.Contains(level)) return;
			PersonnalizedLevels.Add(level);
			// A null name is stored as an empty string, and the newly added level becomes the
			// selection.
			PersonnalizedLevelNames.Add(name ?? "");
			SelectedPersonnalizedLevel = PersonnalizedLevels[^1];
		}

		public void RemovePersonnalizedLevel(Length level)
		{
			// Finds the first match by Length equality; a level that is not present is a silent
			// no-op.
			int idx = PersonnalizedLevels.IndexOf(level);
			if (idx < 0) return;
			RemovePersonnalizedLevelAt(idx);
		}

		public void RemovePersonnalizedLevelAt(int index)
		{
			// An out-of-range index is ignored rather than thrown.
			if (index < 0 || index >= PersonnalizedLevels.Count) return;

			PersonnalizedLevels.RemoveAt(index);
			// The guard lets removal still work when the name list is shorter than the level list.
			if (index < PersonnalizedLevelNames.Count)
				PersonnalizedLevelNames.RemoveAt(index);

			if (PersonnalizedLevels.Count == 0)
			{
				SelectedPersonnalizedLevel = null;
				return;
			}

			// If the removed level was the selected one, or nothing was selected, the selection
			// falls back to the first remaining level. Example: with levels 0 m, 5 m and 10 m and
			// 5 m selected, removing index 1 leaves 0 m and 10 m with 0 m selected.
			if (SelectedPersonnalizedLevel is not { } selected || !PersonnalizedLevels.Contains(selected))
				SelectedPersonnalizedLevel = PersonnalizedLevels[0];
		}

		public void UpdatePersonnalizedLevelAt(int index, Length newLevel)
		{
			if (index < 0 || index >= PersonnalizedLevels.Count) return;
			// This is checked before the overwrite so the selection follows the edited level: with
			// 5 m selected at index 1, updating it to 6 m selects 6 m. A null selection compares
			// unequal and stays null.
			bool wasSelected = PersonnalizedLevels[index].Equals(SelectedPersonnalizedLevel);
			PersonnalizedLevels[index] = newLevel;
			if (wasSelected)
				SelectedPersonnalizedLevel = newLevel;
		}

		public void RenamePersonnalizedLevelAt(int index, string name)
		{
			// Bounds are checked against the name list, not the level list.
			if (index < 0 || index >= PersonnalizedLevelNames.Count) return;
			PersonnalizedLevelNames[index] = name ?? "";
		}

		/// <summary>
		/// Average bar section taken from mass ÷ (7850 kg/m³ × total bar length). Example: 785 kg
		/// over 1000 m gives 1e-4 m², i.e. 1 cm². Zero length gives zero (UnitsNet 5 takes no NaN).
		/// </summary>
		protected override Area GetAverageSection()
		{
			double tmpSteelLength = 0;
			// Each longitudinal bar group adds its full needed length once.
			foreach (var cageElement in CageElementItems)
			{
				foreach (var bar in cageElement.GetLongitudinalBarItems())
				{
					tmpSteelLength += bar.GetTotalNeededBarLength().Meters;
				}
				foreach (var zone in cageElement.GetTransversalZoneItems())
				{
					// A ring repeats at every transversal level of its zone, so its length is
					// multiplied by the level count: a 3 m ring over 20 levels adds 60 m.
					var nbTrans = zone.GetTransversalLevels().Count;
					tmpSteelLength += zone.Ring.GetTotalNeededBarLength().Meters * nbTrans;
				}
			}
			return tmpSteelLength == 0 ? Area.Zero : Area.FromSquareMeters(GetMass().Kilograms / (Constants.Density.KilogramsPerCubicMeter * tmpSteelLength));
		}

		/// <summary>
		/// Replaces this cage's content with copies taken from another cage;
		/// SelectedPersonnalizedLevel is not copied and keeps its current value.
		/// </summary>
		public void CopyFrom(ICircularCage cage)
		{
			HasChanged=cage.HasChanged;
			// Properties are copied against this cage; that is the argument passed to
			// GetCopy.
			CageProperties = cage.CageProperties.GetCopy(this);
			// Columns are added through AddConcretingColumn, and each copy is made against this
			// cage.
			ConcretingColumnItems.Clear();
			foreach (var col in cage.ConcretingColumnItems)
			{
				AddConcretingColumn(col.GetCopy(this));
			}

			// Levels and names are copied one by one into this cage's own lists, so later edits to
			// either cage's lists leave the other unchanged.
			PersonnalizedLevels.Clear();
			foreach (var l in cage.PersonnalizedLevels)
			{
				PersonnalizedLevels.Add(l);
			}

			PersonnalizedLevelNames.Clear();
			foreach (var n in cage.PersonnalizedLevelNames)
			{
				PersonnalizedLevelNames.Add(n);
			}


			// Elements are copied with this cage as their parent, so the copied bars and zones
			// hang from this cage.
			CageElementItems.Clear();
			foreach (var element in cage.CageElementItems)
			{
				CageElementItems.Add(element.GetCopy(this));
			}

			ComputeBarPositions();
		}
		
    }
}
