/*
 * Result holders for sheet pile checks. A total result pairs one section with a number for each
 * steel grade link. A temporary result maps integer keys to sections, alongside a list of grade
 * links.
 */
using System;
using System.Collections.Generic;

namespace ScageBusinessLibrary.SheetPile {

	public class SheetPileTotalResult {
		public ISheetSection SheetPile { get; set; }

		public List<Tuple<SteelGradeLink, double>> SteelGradeResults { get; set; } = new List<Tuple<SteelGradeLink, double>>();
	}

	public class SheetPileTempResult {
		public Dictionary<int, ISheetSection> SheetSections { get; set; } = new Dictionary<int, ISheetSection>();
		public List<SteelGradeLink> SteelGrades { get; set; } = new List<SteelGradeLink>();
	}

	public class SteelGradeLink {
		public SteelGradeLink(ISteelGrade grade, int status) {
			Grade = grade;
			Status = status;
		}

		public ISteelGrade Grade {
			get;
		}

		public int Status {
			get;
		}
	}
}
