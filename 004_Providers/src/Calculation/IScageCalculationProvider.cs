using System.Collections.Generic;
using System.Threading.Tasks;
using ScageBusinessLibrary;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Results.Design;
using SydeNo.InterProcessCommunication.UserInterface;

namespace Providers.Calculation
{
    /// <summary>
    /// Rectangular and T-section design callers, and the sheet-pile caller that answers through
    /// the same kernel exchange.
    /// </summary>
    public interface IDesignCalculationCaller :
        IKernelCallerService<IRectangularDesignCalculationInput, List<ISectionResults>>
    {
    }

    /// <summary>
    /// Circular design caller: one result per load section.
    /// </summary>
    public interface ICircularDesignCalculationCaller :
        IKernelCallerService<ICircularDesignCalculationInput, List<ICircularLoadSectionResult>>
    {
    }

    /// <summary>
    /// Runs the calculations of the kernel program for the desktop program. Results are stored in
    /// the result file given by the save parameters (the project's one for the project
    /// calculations), where the result-file providers read them.
    /// </summary>
    public interface IScageCalculationProvider
    {
        /// <summary>
        /// Module 1 of the current case: steel sections per envelope (rectangular or circular), or
        /// the pile preliminary design and interaction diagram.
        /// </summary>
        Task Calculate(bool reload, IScageFile file, bool flag);

        /// <summary>
        /// Module 1, then the rectangular cage (module 2) when the section is rectangular.
        /// </summary>
        Task CalculateModule2(bool reload, IScageFile file, bool flag = false);

        List<ISectionResults> CalculateDesignLines(SaveResultsParameters saveResultsParameters, IRectangularDesignCalculationInput input);

        List<ISectionResults> CalculateTSectionDesignLines(SaveResultsParameters saveResultsParameters, ITSectionDesignCalculationInput input);

        List<ICircularLoadSectionResult> CalculateCircularLineDesign(SaveResultsParameters saveResultsParameters, ICircularDesignCalculationInput input);
    }
}
