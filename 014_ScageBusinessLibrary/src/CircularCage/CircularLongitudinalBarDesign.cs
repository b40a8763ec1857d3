using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using UnitsNet;
using UnitsNet.Units;

namespace ScageBusinessLibrary.CircularCage
{
	/// <summary>
	/// Builds the anchorage diagram of each longitudinal bar of a circular cage and sums them into
	/// the steel section available at each depth Z.
	/// </summary>
	[Serializable]
	public class CircularLongitudinalBarDesign : ICircularLongitudinalBarDesign
	{
		#region Methods
		
		#region Calculate and its methods

		/// <summary>
		/// Calcul des longueurs d'ancrages sous forme de diagrammes d'épures pour la vérification de l'ancrage
		/// </summary>
		public Dictionary<Length, Area> Calculate()
		{
			// The diagrams are rebuilt on every call, so repeated calls do not stack up sections.
			_barDiagrams = new Dictionary<IPositionedBarType, Dictionary<Length, Area>>();
			// With no bars, or with Ztop equal to Zbottom, no diagram is built and an empty
			// dictionary is returned.
			if (_bars.BarItems.Count > 0)
			{
				/*Pour chaque famille de barre*/
				if (!_bars.Ztop.Equals(_bars.Zbottom, 0, ComparisonType.Absolute))
				{
					foreach (var bar in _bars.BarItems)
					{
						/*Création du diagramme propre à la barre en cours de calcul*/
						var currentDiagram = GetLoadingDiagram(_lbdValues[bar], bar);

						// This key view is live, so it also sees the keys that the loop below adds
						// to currentDiagram.
						var keysCollection = currentDiagram.Keys;

						/*pour chaque diagramme déjà calculé*/
						foreach (var barDiagram in _barDiagrams)
						{
							/*Pour chaque valeur une valeur de p (ici pour toutes les valeurs possibles de Z dans les diagrammes)*/
							foreach (var barDiagramDico in barDiagram.Value)
							{
								// Each diagram gets a point at every depth used by any other bar,
								// so all diagrams share the same Z keys before they are summed.
								if (!currentDiagram.ContainsKey(barDiagramDico.Key))
								{
									// Depths outside this bar's Ztop to Zbottom range give
									// Area.Zero.
									currentDiagram.Add(barDiagramDico.Key, GetBarAvailableSection(barDiagramDico.Key, _lbdValues[bar], bar));
								}
							}

							/*Ci-dessous traitement identique à celui dessus mais pour la barre actuelle*/
							foreach (var key in keysCollection)
							{
								// Points already present in an earlier diagram are kept; only
								// missing depths are filled in, using that earlier bar's own
								// anchorage length.
								if (!barDiagram.Value.ContainsKey(key))
								{
									barDiagram.Value.Add(key, GetBarAvailableSection(key, _lbdValues[barDiagram.Key], barDiagram.Key));
								}
							}
						}

						// Adding twice with the same bar key throws, so each entry in BarItems
						// must be a distinct instance.
						_barDiagrams.Add(bar, currentDiagram);
					}
				}
			}



			/*GESTION DE LA SOMMATION => corresspond au cas de pliage toutes les barres*/
			var isStagged = new Dictionary<Length, Area>();
			// Adds all bar sections at each shared depth, giving the total steel section as a
			// function of Z.
			foreach (var barDiagram in _barDiagrams)
			{
				foreach (var barDiagramKeyValue in barDiagram.Value)
				{
					if (isStagged.ContainsKey(barDiagramKeyValue.Key))
					{
						isStagged[barDiagramKeyValue.Key] += barDiagramKeyValue.Value;
					}
					else
					{
						isStagged.Add(barDiagramKeyValue.Key, barDiagramKeyValue.Value);
					}
				}
			}

			return isStagged;

		}
		#region GetAverageDistanceBetweenBars
		/// <summary>
		/// Définit la distance moyenne entre toutes les barres
		/// </summary>

		private Length GetAverageDistanceBetweenBars(ICircularLongitudinalBar bars)
		{

			Length averageDistanceBetweenBars = Length.Zero;
			for (int i = 1; i < bars.BarItems.Count; i++)
			{
				var previousBar = bars.BarItems[i - 1];
				var currentBar = bars.BarItems[i];
				var distancebetweentwobars = GetDistanceBetweenTwoBars(previousBar, currentBar);
				averageDistanceBetweenBars += distancebetweentwobars;
			}
			// The sum covers Count - 1 gaps but is divided by Count; with one bar the result is
			// zero, and with no bars the division is by zero.
			return averageDistanceBetweenBars / bars.BarItems.Count;
		}

		private Length GetDistanceBetweenTwoBars(IPositionedBarType previousBar, IPositionedBarType currentBar)
		{
			// Plain-plane Euclidean distance using the coordinates rounded to the millimetre by X
			// and Y.
			return Length.FromMeters(Math.Sqrt(Math.Pow(currentBar.X.Meters - previousBar.X.Meters, 2) +
											   Math.Pow(currentBar.Y.Meters - previousBar.Y.Meters, 2)));
		}
		#endregion


		#region Calcul de Lbd

		/// <summary>
		/// Définit la longueur d'ancrage de la barre longi bars.BarItems[Idx]
		/// </summary>

		private Length LbdCalculation(IPositionedBarType bar)
		{
			// Multiplier applied to the anchorage length; here it is always 1.
			var In = 1;

			var a1 = bar.EdgeDistance;
			var a2 = _averageDistanceBetweenBars;
			// Cover is the smaller of the edge distance and half the bar spacing, for example
			// min(0.05, 0.15 / 2) = 0.05 m.
			var c_cover1 = Math.Min(a1.Meters, a2.Meters / 2);

			// For a 50 mm cover and a 20 mm bar: 1 - 0.15 * 30 / 20 = 0.775, kept within the range
			// 0.7 to 1 below.
			var alpha1 = 1 - ((0.15 * (c_cover1 - bar.BarType.NominalDiameter.Meters)) / (bar.BarType.NominalDiameter.Meters));
			if (alpha1 < 0.7)
			{
				alpha1 = 0.7;
			}
			if (alpha1 > 1)
			{
				alpha1 = 1;
			}

			var alpha2 = 1.0;
			var alpha3 = 0.7;

			var alpha4 = 1.0;
			var alpha5 = 1.0;

			// Basic anchorage length (phi / 4) * (fyk / gammaS) / fbd. The pressures are taken in
			// MPa, so the result keeps the unit of the diameter.
			var lbdRef = (bar.BarType.NominalDiameter / 4) * (_fyk.Megapascals / _gammaS) / _fbd.Megapascals;

			var result1 = alpha1 * alpha2 * alpha4 * alpha5;
			// The product of the alpha factors (alpha3 is applied separately) is never allowed
			// below 0.7.
			if (result1 < 0.7)
			{
				result1 = 0.7;
			}
			var lbd1 = In * result1 * alpha3 * lbdRef;

			// Minimum anchorage length in mm: max(0.6 lbdRef, 10 phi, 100). For a 20 mm bar, 10
			// phi = 200, so at least 200 mm applies.
			var lbd2 = Math.Max(Math.Max(0.6 * lbdRef.Millimeters, 10 * bar.BarType.NominalDiameter.Millimeters), 100);

			return Length.FromMillimeters(Math.Max(lbd1.Millimeters, lbd2));
		}

		/// <summary>
		/// Anchorage length of every bar, keyed by bar instance. The dictionary is empty under the
		/// same conditions that give an empty diagram.
		/// </summary>
		private Dictionary<IPositionedBarType, Length> GetLbdValues()
		{
			var lbdValuesCircularLongitudinalBar = new Dictionary<IPositionedBarType, Length>();
			if (_bars.BarItems.Count > 0)
			{
				if (!_bars.Ztop.Equals(_bars.Zbottom, 0, ComparisonType.Absolute))
				{
					foreach (var bar in _bars.BarItems)
					{
						lbdValuesCircularLongitudinalBar.Add(bar, LbdCalculation(bar));
					}
				}
			}
			return lbdValuesCircularLongitudinalBar;
		}

		/// <summary>
		/// Définit la fbd voir NF-P18711A1 (section 8.4.2.2)
		/// </summary>

		private Pressure FbdCalculation()
		{
			// The largest nominal diameter of all bars drives eta2. With no bars it stays zero, so
			// eta2 = 1.
			var nominalDiameter = Length.Zero;
			foreach (var item in _bars.BarItems)
			{
				nominalDiameter = Length.FromMeters(Math.Max(nominalDiameter.Meters, item.BarType.NominalDiameter.Meters));
			}

			// eta1 is 1 only for good bond conditions and 0.7 otherwise.
			var eta1 = _stikinessCondition == EnumStickinessCondition.Good ? 1 : 0.7;

			// Above 32 mm, eta2 = (132 - phi) / 100. For a 40 mm bar: 92 / 100 = 0.92.
			var eta2 = nominalDiameter.Millimeters <= 32 ? 1 : ((132 - (nominalDiameter.Millimeters)) / 100);

			return 2.25 * eta1 * eta2 * _fctd;
		}


		#endregion

		/// <summary>
		/// Longitudinal bar design dans le fond
		/// </summary>
		private Dictionary<Length, Area> GetLoadingDiagram(Length lbd, IPositionedBarType bar)
		{
			// The section of the bar rises linearly from zero at each end of the bar to its full
			// value one anchorage length inside; when lbd reaches half the bar length, the diagram is
			// a triangle peaking at mid-length.
			var barF = bar.BarType.NominalSection;
			var diagram = new Dictionary<Length, Area>();
			// If either end or the anchorage length is NaN, the diagram is left empty.
			if (!double.IsNaN(_bars.Ztop.Value))
			{
				if (!double.IsNaN(_bars.Zbottom.Value) && !double.IsNaN(lbd.Value) && lbd * 2 >= _bars.Ztop - _bars.Zbottom)
				{
					var zMiddle = (_bars.Ztop + _bars.Zbottom) / 2;
					diagram = new Dictionary<Length, Area>
					{
						{_bars.Ztop, Area.Zero},
						{zMiddle, GetBarAvailableSection(zMiddle, lbd, bar)},
						{_bars.Zbottom, Area.Zero}
					};
				}
				else if (!double.IsNaN(_bars.Zbottom.Value) && !double.IsNaN(lbd.Value))
				{
					diagram = new Dictionary<Length, Area>
					{
						/*CT1*/{_bars.Ztop, Area.Zero},
						/*P2*/{ _bars.Ztop - lbd, barF},
						/*P3*/{_bars.Zbottom + lbd, barF},
						/*S4*/{_bars.Zbottom, Area.Zero}
					};
				}
			}

			return diagram;
		}


		#endregion

		/// <summary>
		/// Returns the available fraction of the bar's section at atZ, from 0 to 1. This throws if
		/// the bar has no anchorage length in the dictionary.
		/// </summary>
		public double RatioAvailableSection(Length atZ, IPositionedBarType bar)
		{
			var lbd = _lbdValues[bar];
			return GetBarAvailableSection(atZ, lbd, bar) / bar.BarType.NominalSection;
		}

		/// <summary>
		/// Calcule la section disponible de la barre passée en paramètre
		/// </summary>

		private Area GetBarAvailableSection(Length atZ, Length ldb, IPositionedBarType bar)
		{
			// Outside the bar's extent, no section is available.
			if (atZ > _bars.Ztop || atZ < _bars.Zbottom)
			{
				return Area.Zero;
			}
			var p1 = _bars.Ztop - ldb;
			var p2 = _bars.Zbottom + ldb;
			var totalSection = bar.BarType.NominalSection;
			// If lbd exceeds half the bar length, both ramps overlap and the nearer end's ramp
			// applies.
			if (atZ > p1 && _bars.Ztop - atZ <= atZ - _bars.Zbottom)
			{
				// Linear ramp from Ztop. With Ztop = 10, lbd = 1 and atZ = 9.5, half of the
				// section is available.
				return totalSection * (_bars.Ztop - atZ) / (_bars.Ztop - p1);
			}

			if (atZ < p2)
			{
				// The same ramp measured upward from Zbottom.
				return totalSection * (atZ - _bars.Zbottom) / (p2 - _bars.Zbottom);
			}

			return totalSection;
		}

		/// <summary>
		/// Total section at a single depth. Bars with no anchorage length are skipped instead of
		/// throwing.
		/// </summary>
		public Area GetAvailableSection(Length atZ)
		{
			var areaTotal = Area.Zero;
			foreach (var bar in _bars.BarItems)
			{
				if (_lbdValues.ContainsKey(bar))
				{
					areaTotal += GetBarAvailableSection(atZ, _lbdValues[bar], bar);
				}
			}

			return areaTotal;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Barres longitudinales du cercle
		/// </summary>
		private readonly ICircularLongitudinalBar _bars;

		/// <summary>
		/// Distance entre chaque barre
		/// </summary>
		private readonly Length _averageDistanceBetweenBars;

		/// <summary>
		/// This field is not serialized, so it holds its default value after deserialization; the
		/// values already derived from it are serialized.
		/// </summary>
		[NonSerialized]
		private readonly Pressure _fctd;

		/// <summary>
		/// Résistance caractéristique de l'armature
		/// </summary>
		private readonly Pressure _fyk;
		/// <summary>
		/// Coefficient partiel pour l'armature
		/// </summary>
		private readonly double _gammaS;

		/// <summary>
		/// Diagramme des barres longitudinales
		/// </summary>
		private Dictionary<IPositionedBarType, Dictionary<Length, Area>> _barDiagrams;

		/// <summary>
		/// Longueurs d'ancrages des barres longitudinales
		/// </summary>
		private readonly Dictionary<IPositionedBarType, Length> _lbdValues;

		/// <summary>
		/// Résistance ultime de l'adhérence
		/// </summary>
		private readonly Pressure _fbd;
		/// <summary>
		/// Etat des conditions d'adhérence
		/// </summary>
		private readonly EnumStickinessCondition _stikinessCondition;

		/// <summary>
		/// Only Good changes eta1. The field that holds this condition is never assigned here, so
		/// it stays Good.
		/// </summary>
		private enum EnumStickinessCondition
		{
			/// <summary>
			/// Bonne
			/// </summary>
			Good = 0,
			/// <summary>
			/// Médiocre
			/// </summary>
			Average = 1
		}
		#endregion

		#region constructeur
		/// <summary>
		/// FbdCalculation reads _fctd, and GetLbdValues reads _fbd, _fyk and _gammaS, so these
		/// assignments must keep their order.
		/// </summary>
		public CircularLongitudinalBarDesign(ICircularLongitudinalBar longitudinalBar, Pressure fctd, Pressure fyk, double gammaS)
		{
			_bars = longitudinalBar;
			_averageDistanceBetweenBars = GetAverageDistanceBetweenBars(_bars);
			_fctd = fctd;
			_fbd = FbdCalculation();
			_fyk = fyk;
			_gammaS = gammaS;
			_lbdValues = GetLbdValues();
		}
		#endregion

	}
}
