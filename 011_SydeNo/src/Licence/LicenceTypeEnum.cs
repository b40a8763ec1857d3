namespace SydeNo.Licence;

/// <summary>
/// Full licences versus trial licences.
/// </summary>
public enum LicenceTypeEnum
{
    Full, Trial
}
