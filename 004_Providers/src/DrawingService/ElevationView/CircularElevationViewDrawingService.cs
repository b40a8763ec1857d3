/*
 * Builds the elevation-view drawing of a circular cage as a flat list of drawer objects: one per
 * longitudinal bar group, one per transversal zone, and one per personalized level with a usable
 * value. Depths are measured downward from the cage top, so every drawer receives zTopCage and
 * plots each level as zTopCage minus that level. Cage elements alternate between two columns by
 * index parity, and each drawer turns that parity into an x position.
 */
using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary.SharedCage;
using SydeNo.InteractiveDrawing.Utils;

namespace Providers.DrawingService.ElevationView;

public class CircularElevationViewDrawingService :
	DrawingService<ScageBusinessLibrary.CircularCage.ICircularCage, ScageBusinessLibrary.IScageProject>
{
	public override IEnumerable<IDrawingObject> GetDrawingObjects()
	{
		List<IDrawingObject> drawingObjects = new List<IDrawingObject>();

		double zTopCage = _model.GetZTop().Meters;
		// The vertical scale runs from the cage bottom (top minus height) up to the top.
		ScaleDrawingObject = new ScaleDrawingObject(new Scale("Z", zTopCage - _model.GetHeight().Meters, zTopCage), _scale, _hasEnumSystem);
		for (int i = 0; i < _model.CageElementItems.Count; i++)
		{
			ScageBusinessLibrary.CircularCage.ICircularCageElement element = _model.CageElementItems[i];
			List<ScageBusinessLibrary.CircularCage.ICircularLongitudinalBar> longitudinalBarItems = element.GetLongitudinalBarItems();
			for (int j = 0; j < longitudinalBarItems.Count; j++)
			{
				ScageBusinessLibrary.CircularCage.ICircularLongitudinalBar circularLongitudinalBar = longitudinalBarItems[j];
				// i == 0 and the last index tell the drawer where to align its label, while j and
				// the group count set its offset inside the column.
				drawingObjects.Add(new CircularLongitudinalBarElevationViewDrawer(circularLongitudinalBar, _scale, _hasEnumSystem, j, longitudinalBarItems.Count, zTopCage, i % 2 == 0, i == 0, i == _model.CageElementItems.Count - 1));
			}

			foreach (ScageBusinessLibrary.CircularCage.ICircularTransversalZone zone in element.GetTransversalZoneItems())
			{
				drawingObjects.Add(new CircularTransversalZoneElevationViewDrawer(zone, _scale, _hasEnumSystem, zTopCage, i % 2 == 0));
			}

			// Levels whose value is NaN are skipped.
			foreach (var n in _model.PersonnalizedLevels.Where(n => !double.IsNaN(n.Meters)))
			{
				drawingObjects.Add(new PersonnalizdLevelDrawer(n, _scale, zTopCage, _model.SelectedPersonnalizedLevel.Equals(n)));
			}
		}

		return drawingObjects;
	}
}
