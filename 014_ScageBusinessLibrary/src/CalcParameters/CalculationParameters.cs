/*
 * Holds the rectangular, circular and T section geometries given at construction, together with
 * the project type and which section type is active. The geometries cannot be replaced after
 * construction, while ProjectType and SectionType can be reassigned.
 */
using System;
using Unity;

namespace ScageBusinessLibrary.CalcParameters
{
	[Serializable]
	public class CalculationParameters : ICalculationParameters
	{
		#region Properties
		public IRectangularSectionGeometry RectangularSectionGeometry { get; } 
		public ICircularSectionGeometry CircularSectionGeometry { get; }
		public ITSectionGeometry TSectionGeometry { get; }
		public ProjectType ProjectType { get; set; }
		#endregion
		/// <summary>
		/// The constructor does not set this, so it holds the default value of WallSectionType
		/// until assigned.
		/// </summary>
		public WallSectionType SectionType { get; set; }
		#region Constructors
		public CalculationParameters(IRectangularSectionGeometry rectangularSectionGeometry, ICircularSectionGeometry circularSectionGeometry, ITSectionGeometry tSectionGeometry)
		{
			RectangularSectionGeometry = rectangularSectionGeometry;
			CircularSectionGeometry = circularSectionGeometry;
			TSectionGeometry = tSectionGeometry;
		}
		#endregion
	}

}
