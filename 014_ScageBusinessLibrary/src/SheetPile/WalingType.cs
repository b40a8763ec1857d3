/*
 * Waling section filter; All comes first, then UPN, C and UAP.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum WalingType { All, UPN, C, UAP }
