namespace DalveNo.DiagramManager;

/// <summary>
/// Sign of the values a diagram holds.
/// </summary>
public enum EnumSign
{
  Positive,    //!< Positive values
  Negative     //!< Negative values
}
