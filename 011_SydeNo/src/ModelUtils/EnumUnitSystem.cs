/*
 * Unit systems, with None first so it is the default (0) value.
 */
namespace SydeNo.ModelUtils;

public enum EnumUnitSystem
{
    None, Metric, Imperial
}
