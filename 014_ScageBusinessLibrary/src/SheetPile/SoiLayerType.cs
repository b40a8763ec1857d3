/*
 * Soil layer source: AutomaticKeriselAbsi, the zero default, or Custom.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum SoiLayerType
{
    AutomaticKeriselAbsi,
    Custom
}
