using System.Net;
using System.Net.Sockets;
using SydeNo.InterProcessCommunication.Kernel;

namespace Tests.KernelScage;

/// <summary>
/// Sends one request to a kernel service over a real loopback socket, in the wire format of the
/// desktop caller (int32 version, then the input payload), and returns the reply header and the
/// payload that follows it.
/// </summary>
internal static class KernelRequest
{
    public static (int Version, int Code, BinaryReader Payload) Send(IKernelService service, int version, Action<BinaryWriter> writeInput)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var kernelSide = Task.Run(() =>
        {
            Socket socket = listener.AcceptSocket();
            service.HandleCommunication(socket);
            socket.Close();
        });

        using var client = new TcpClient();
        client.Connect(IPAddress.Loopback, port);
        var stream = client.GetStream();
        var request = new MemoryStream();
        using (var writer = new BinaryWriter(request, System.Text.Encoding.UTF8, true))
        {
            writer.Write(version);
            writeInput(writer);
        }
        stream.Write(request.ToArray());

        var reply = new MemoryStream();
        stream.CopyTo(reply);
        kernelSide.Wait(TimeSpan.FromMinutes(2));
        listener.Stop();

        reply.Position = 0;
        var reader = new BinaryReader(reply);
        return (reader.ReadInt32(), reader.ReadInt32(), reader);
    }
}
