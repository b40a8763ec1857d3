/*
 * Exposes a settable unit system; IDrawingService.SetModel receives one.
 */
namespace SydeNo.ModelUtils;

public interface IHasEnumSystem
{
    EnumUnitSystem UnitSystem { get; set; }
}
