/*
 * Internal enum naming three relative positions: above, below, or single.
 */
namespace DalveNo.DiagramManager;

internal enum EnumRelativePosition
{
  Above,
  Below,
  Single
}
