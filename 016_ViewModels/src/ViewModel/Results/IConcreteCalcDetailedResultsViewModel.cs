/*
 * Declares a detailed results panel for a concrete section. Every value is a read-only
 * preformatted string, many with a bool Show flag beside them. Refresh is the single method,
 * taking section results, the project file, the calculation parameters and a calculator flag.
 */
namespace ViewModels.ViewModel.Results
{
    using ScageBusinessLibrary;
    using ScageBusinessLibrary.Results.Design;
    using ScageBusinessLibrary.Wall;
    using SydeNo.ViewModels;

    public interface IConcreteCalcDetailedResultsViewModel : IUndoableDataVm<IScageFile>
    {
        /// <summary>
        /// Top-level flags for the Sls and Uls groups, separate from the per-value flags below.
        /// </summary>
        bool ShowSls { get; }
        bool ShowUls { get; }
        string AlphaAB { get; }
        bool ShowAlphaAB { get; }
        string HCompressed { get; }
        string AlphaU { get; }
        bool ShowAlphaU { get; }
        string AlphaR { get; }
        bool ShowAlphaR { get; }
        /// <summary>
        /// Astrans, AstransMin, AsTransPerMeter and CRdc have no Show flag, unlike many of their
        /// neighbours.
        /// </summary>
        string Astrans { get; }
        string AstransMin { get; }
        string AsTransPerMeter { get; }
        string CRdc { get; }
        string EpsilonC { get; }
        bool ShowEpsilonC { get; }
        string EpsilonS1 { get; }
        bool ShowEpsilonS1 { get; }
        string EpsilonS2u { get; }
        bool ShowEpsilonS2 { get; }
        string Mrc { get; }
        string MuAB { get; }
        bool ShowMuAB { get; }
        string MuCs { get; }
        string MuCu { get; }
        bool ShowMuCu { get; }
        string MuR { get; }
        bool ShowMuR { get; }
        string Pivot { get; }
        bool ShowPivot { get; }
        string Rho1 { get; }
        string SigmaCp { get; }
        string SlsSigmaC { get; }
        string SlsSigmaS1 { get; }
        string SlsSigmaS2 { get; }
        string SlsZc { get; }
        string UlsSigmaS1 { get; }
        bool ShowSigmaS1 { get; }
        string UlsSigmaS2 { get; }
        bool ShowSigmaS2 { get; }
        string UlsZc { get; }
        bool ShowZc { get; }
        string Vmin { get; }
        string VRdc { get; }
        string VRdMax { get; }

        /// <summary>
        /// Everything arrives in this one call, since no property in this interface is settable.
        /// </summary>
        void Refresh(ISectionResults results, IScageFile scageFile, ISectionCalculationParameters parameters, bool isCalculator);
    }
}
