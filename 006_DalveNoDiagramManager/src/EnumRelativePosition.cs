/*
 * Says which side of a repeated level a value is read from.
 */
namespace DalveNo.DiagramManager;

public enum EnumRelativePosition
{
    Above,
    Single,
    Below
}
