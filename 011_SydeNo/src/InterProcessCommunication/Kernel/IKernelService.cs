using System.Net.Sockets;

namespace SydeNo.InterProcessCommunication.Kernel;

/// <summary>
/// Defines a class of object with implement a service callable from the UI.
/// </summary>
public interface IKernelService
{
    /// <summary>
    /// Handle the communication with the UI.
    /// </summary>
    /// <param name="socket"> The socket to exchange with the UI.</param>
    void HandleCommunication(Socket socket);
    /// <summary>
    /// Number of the port on which the service is listening.
    /// </summary>
    int PortNumber { get; }
    /// <summary>
    /// Version of the protocol used to transmit the results.
    /// </summary>
    int OutputProtocolVersion { get; }

    /// <summary>
    /// Version of the protocol used to transmit the inputs.
    /// </summary>
    int InputProtocolVersion { get; }

    /// <summary>
    /// Send the advancement of the calculation in the range [0, 1].
    /// </summary>
    /// <param name="percentage"></param>
    void SendAdvancement(double percentage);
}
