/*
 * Three EPD calculation approaches; NumberOfCycles is the zero default value.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum EpdCalculationMethod { NumberOfCycles, BusinessPractice, ReuseRecycle }
