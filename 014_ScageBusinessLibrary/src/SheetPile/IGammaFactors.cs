/*
 * Four settable partial factors; Gamma0 and Gamma1 match IDesignSheetSectionEC35 names.
 */
namespace ScageBusinessLibrary.SheetPile;
public interface IGammaFactors
{
    IGammaFactors CopyFrom();

    double Gamma0 { get; set; }
    double Gamma1 { get; set; }
    double Gamma2 { get; set; }
    double GammaMtser { get; set; }
}
