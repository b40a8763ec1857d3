namespace KernelScage.Shared;

/// <summary>
/// Enum of positive negative.
/// </summary>
public enum EnumPositiveNegative
{
    /// <summary>
    /// Positive value.
    /// </summary>
    Positive = 0,
    /// <summary>
    /// Negative value.
    /// </summary>
    Negative = 1
}
