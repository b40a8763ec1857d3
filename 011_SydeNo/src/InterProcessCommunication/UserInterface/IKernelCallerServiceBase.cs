using System;
using System.IO;

namespace SydeNo.InterProcessCommunication.UserInterface;

/// <summary>
/// One calculation request as the kernel caller sees it: the message to send, the protocol
/// versions, and where the reply and the progress go.
/// </summary>
public interface IKernelCallerService
{
    /// <summary>
    /// Version sent before the input.
    /// </summary>
    int OutputProtocolVersion { get; }

    /// <summary>
    /// Version the kernel's reply must carry.
    /// </summary>
    int InputProtocolVersion { get; }

    /// <summary>
    /// The encoded input, sent after the version.
    /// </summary>
    byte[] GetMessageFromInput();

    /// <summary>
    /// Receives the progress in [0, 1]; may be null.
    /// </summary>
    Action<double> ReceiveAdvancement { get; }

    /// <summary>
    /// Reads the result of service <paramref name="serviceNumber"/> from the reply.
    /// </summary>
    void ComputeOutputFromString(int serviceNumber, BinaryReader reader);

    /// <summary>
    /// Called when the kernel did not answer in time.
    /// </summary>
    void HandleTimeOut();
}
