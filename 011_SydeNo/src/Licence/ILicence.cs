/*
 * Contract for one licence: settable customer, key, host and validity fields, read-only status
 * values, and LogIn, which returns a bool, paired with LogOut.
 */
using System;
using System.Collections.Generic;

namespace SydeNo.Licence;

public interface ILicence
{
    string LicenceDescription { get; }

    string CustomerName { get; set; }

    /// <summary>
    /// KeyType is a plain string here, not EnumKeyType.
    /// </summary>
    string KeyType { get; set; }

    string KeyId { get; set; }

    string HostName { get; set; }

    string Ip { get; set; }

    LicenceTypeEnum LicenceType {get; set; }

    DateTime ExpirationDate { get; set; }

    /// <summary>
    /// ExpirationDate is a non-nullable DateTime, so this flag tells whether it applies.
    /// </summary>
    bool HasExpirationDate { get; set; }

    List<Tuple<string, string>> Products { get; set; }

    List<string> Features { get; set; }

    object MainProgramHaspObject { get; }

    object MainProgramHaspObjectEvaluation { get; }

    bool IsLoggedScage { get; }

    bool IsEvaluation { get; }

    string Status { get; }

    bool LogIn();

    void LogOut();
}
