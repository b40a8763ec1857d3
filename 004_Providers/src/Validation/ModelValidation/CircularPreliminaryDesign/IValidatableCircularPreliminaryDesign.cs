using System.Collections.Generic;
using ScageBusinessLibrary.PreliminaryDesign;
using SydeNo.Validation;

namespace Providers.Validation.ModelValidation.CircularPreliminaryDesign;

/// <summary>
/// The pile preliminary design: its search parameters and its torsors.
/// </summary>
public interface IValidatableCircularPreliminaryDesign : IValidatableModel<ICircularPreliminaryDesign>
{
    IValidatableCircularPreliminaryDesignResearchParameters CircularPreliminaryDesignResearchParameters { get; }
    List<IValidatableCircularTorsorPreliminaryDesign> CircularTorsorPreliminaryDesignItems { get; }
}
