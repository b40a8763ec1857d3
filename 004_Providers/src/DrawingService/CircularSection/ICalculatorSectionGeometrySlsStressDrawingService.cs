/*
 * Declares a drawing service for circular load section results within a reinforced concrete
 * calculator. SetModel hands it the result along with the design parameters, the scaling and the
 * unit-system source.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.ModelUtils;

namespace Providers.DrawingService.CircularSection
{
    public interface ICalculatorSectionGeometrySlsStressDrawingService : IDrawingService<ICircularLoadSectionResult, IReinforcedConcreteCalculator>
    {
        void SetModel(ICircularLoadSectionResult model, ICircularDesignParameters designParameters, IReinforcedConcreteCalculator context, IScalingParameters scale, IHasEnumSystem hasEnumSystem);
    }
}
