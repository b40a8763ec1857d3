namespace ViewModels.Shared;

using System;

/// <summary>
/// Interface de protection provider.
/// </summary>
public interface IProtectionProvider
{
    /// <summary>
    /// Protection key.
    /// </summary>
    public string LicenseNumber { get; }

    /// <summary>
    /// Expiration date.
    /// </summary>
    public DateTime ExpirationDate { get; }

    /// <summary>
    /// Customer name.
    /// </summary>
    public string CustomerName { get; }
}
