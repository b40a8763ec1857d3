/*
 * Names three pivots, A, B and C, valued 0 to 2.
 */
namespace ScageBusinessLibrary.CalcParameters
{
	public enum EnumPivot
	{
		A = 0,
		B = 1,
		C = 2
	}
}
