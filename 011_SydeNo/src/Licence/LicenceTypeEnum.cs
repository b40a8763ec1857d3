namespace SydeNo.Licence;

/// <summary>
/// Full licences, trial (paid key) licences and evaluation (time-limited feature) licences.
/// </summary>
public enum LicenceTypeEnum
{
    Full, Trial, Evaluation
}
