/*
 * A ring folding that passes its name, additional length and mandrel straight to Folding.
 */
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace ScageBusinessLibrary.CircularCage
{
	public class RingFolding : Folding, IRingFolding
	{
		public RingFolding(string name, Length additionalLength, Length mandrel) : base(name, additionalLength, mandrel)
		{
		}
	}
}
