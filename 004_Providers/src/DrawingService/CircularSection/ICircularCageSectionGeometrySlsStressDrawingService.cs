/*
 * Declares a drawing service for circular load section results within a Scage project, with a
 * ShowSlsStress flag that callers can read and set.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.ModelUtils;
using ScageBusinessLibrary.Results.Circular;

namespace Providers.DrawingService.CircularSection
{
    /// <summary>
    /// circular area diagram in different classes
    /// </summary>
    public interface ICircularCageSectionGeometrySlsStressDrawingService : IDrawingService<ICircularLoadSectionResult, IScageProject>
    {
        bool ShowSlsStress { get; set; }
    }
}
