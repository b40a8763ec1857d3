/*
 * Free or fixed earth support condition; Free is the zero default.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum EarthSupportType { Free, Fixed }
