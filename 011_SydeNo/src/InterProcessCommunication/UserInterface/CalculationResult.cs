using LiteDB;
using System;

namespace SydeNo.InterProcessCommunication.UserInterface;

/// <summary>
/// Modèle stocké dans LiteDB.
/// </summary>
public class CalculationResult
{
    /// <summary>
    /// The Id is the LiteDB key, so storing a result with the same Id replaces the earlier one.
    /// </summary>
    [BsonId]
    public string? Id { get; set; }        // chemin relatif ou identifiant

    // Nouvel identifiant métier (facultatif mais utile)
    public Guid CaseId { get; set; }

    // >(-1 for envelopes ; no -1 if single loading)
    public int? EnvelopeNumber { get; set; }
    public int CalculationNumber { get; set; }

    public byte[]? Data { get; set; }

    public CalculationResult() { }
}
