/*
 * Status of a value against a reference: ok, drift, missing or new.
 */
namespace ScageBusinessLibrary.Validation;
public enum EnumReferentialValueStatus
{
    Ok,
    Drift,
    Missing,
    New
}
