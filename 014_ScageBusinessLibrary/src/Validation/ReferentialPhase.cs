/*
 * A named phase listing its sections; the list starts empty.
 */
using System.Collections.Generic;

namespace ScageBusinessLibrary.Validation {

	public class ReferentialPhase {

		public string Name { get; set; }

		public List<ReferentialSection> Sections { get; set; } = new List<ReferentialSection>();
	}
}
