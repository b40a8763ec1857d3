/*
 * Resource keys for localised validation error messages, exposed as string constants.
 */
namespace SydeNo.Localisation;

/// <summary>
/// Because these are const, callers in other assemblies embed the strings at compile time, so
/// changing a value needs those assemblies rebuilt.
/// </summary>
public static class ErrorMessageKeys
{
    public const string IsNeeded = "IsNeededErrorMessage";
    public const string GreaterOrEqualToZero = "GreaterOrEqualToZeroErrorMessage";
    public const string GreaterToZero = "GreaterToZeroErrorMessage";
    public const string IsGreaterThanZero = "IsGreaterThanZeroErrorMessage";
    public const string MUlsMSlsShouldHaveSameSign = "MUlsMSlsShouldHaveSameSignErrorMessage";
    public const string ShouldBeAbove = "ShouldBeAboveErrorMessage";
    public const string ShouldBeBelow = "ShouldBeBelowErrorMessage";
    public const string ShouldBeLesser = "ShouldBeLesserErrorMessage";
    public const string ShouldBeLessOrEquals = "ShouldBeLessOrEqualsErrorMessage";
    public const string ShouldBeMore = "ShouldBeMoreErrorMessage";
    /// <summary>
    /// Unlike the others, this value has no ErrorMessage suffix, so its resource entry must be
    /// named exactly ShouldBeGreaterThan.
    /// </summary>
    public const string ShouldBeGreaterThan = "ShouldBeGreaterThan";
}
