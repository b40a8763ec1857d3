/*
 * A named referential case holding its phases and envelopes; both lists start empty rather than
 * null.
 */
using System.Collections.Generic;

namespace ScageBusinessLibrary.Validation {

	public class ReferentialCase {
		public string Name { get; set; }

		public List<ReferentialPhase> Phases { get; set; } = new List<ReferentialPhase>();

		public List<ReferentialEnvelope> Envelopes { get; set; } = new List<ReferentialEnvelope>();
	}
}
