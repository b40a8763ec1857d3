using System.Net;
using System.Net.Sockets;
using LiteDB;
using SydeNo.InterProcessCommunication.Kernel;
using SydeNo.InterProcessCommunication.Kernel.Logging;
using SydeNo.InterProcessCommunication.UserInterface;

namespace Tests.SydeNo;

/// <summary>
/// The IPC pair on a real loopback socket: KernelServer with one KernelService on the kernel side,
/// KernelCaller with a KernelCallerService on the desktop side. The kernel program itself (008) is
/// not needed: the caller starts a process that only waits ("sleep"), and the server runs in this
/// process.
/// </summary>
public class KernelIpcTests
{
    private class SumInput { public double A; public double B; }
    private class SumOutput { public double Sum; }

    private class SumService(int port) : KernelService<SumInput, SumOutput>(port)
    {
        public override int OutputProtocolVersion => 1;
        public override int InputProtocolVersion => 2;
        protected override SumInput GetInputFromMessage(BinaryReader reader) => new() { A = reader.ReadDouble(), B = reader.ReadDouble() };
        public override SumOutput GetResult(SumInput input)
            => double.IsNaN(input.A) ? throw new ArgumentException("no value") : new SumOutput { Sum = input.A + input.B };
        protected override void WriteResultToOutput(SumOutput output, BinaryWriter writer) => writer.Write(output.Sum);
    }

    private class SumCaller(SaveResultsParameters save, SumInput input) : KernelCallerService<SumInput, SumOutput>(save, input, null)
    {
        public override int OutputProtocolVersion => 2;
        public override int InputProtocolVersion => 1;
        public override byte[] GetMessageFromInput()
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(_input.A);
                writer.Write(_input.B);
            }
            return stream.ToArray();
        }
        protected override SumOutput GetOutputFromString(BinaryReader reader) => new() { Sum = reader.ReadDouble() };
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void StartCalculation_ReturnsTheKernelResult_AndStoresTheRawReply()
    {
        var locator = TestLocator.Install();
        KernelLogger.Logger = locator;
        int port = FreePort();
        var resultFile = Path.Combine(Path.GetTempPath(), $"ipc-{Guid.NewGuid()}.scr");
        var save = new SaveResultsParameters { ResultFilePath = resultFile, CaseId = Guid.NewGuid() };

        // The server starts listening after the caller has checked its port, as the kernel
        // program does once started.
        var server = new KernelServer(new List<IKernelService> { new SumService(port) });
        new Thread(() => { Thread.Sleep(700); server.Start(); }) { IsBackground = true }.Start();

        using var caller = new KernelCaller("sleep", new List<int> { port });
        try
        {
            var ok = new SumCaller(save, new SumInput { A = 2, B = 3 });
            caller.StartCalculation(0, ok);
            Assert.Equal(5, ok.Output.Sum);

            using (var db = new LiteDatabase(new ConnectionString { Filename = resultFile, Connection = ConnectionType.Shared }))
            {
                var stored = db.GetCollection<CalculationResult>("results").FindById($"{save.CaseId}_0");
                Assert.Equal(0, stored.CalculationNumber);
                Assert.Equal(BitConverter.GetBytes(5d), stored.Data);
            }

            // A failure inside the kernel's calculation comes back as an error code: no output.
            var failing = new SumCaller(save, new SumInput { A = double.NaN, B = 3 });
            caller.StartCalculation(0, failing);
            Assert.Null(failing.Output);
            Assert.True(locator.Messages.Contains("Problem reading data"), string.Join(" | ", locator.Messages));
        }
        finally
        {
            File.Delete(resultFile);
        }
    }

    [Fact]
    public void StartCalculation_WithAMissingKernel_ThrowsEachTime_AndDisposeDoesNotWait()
    {
        TestLocator.Install();
        var caller = new KernelCaller(Path.Combine(Path.GetTempPath(), $"no-kernel-{Guid.NewGuid()}"), new List<int> { FreePort() });
        var call = new SumCaller(new SaveResultsParameters(), new SumInput { A = 1, B = 2 });

        // Both calls fail on the start itself (the second does not trip over an unstarted process).
        Task.Run(() => Assert.ThrowsAny<System.ComponentModel.Win32Exception>(() => caller.StartCalculation(0, call))).Wait();
        Assert.ThrowsAny<System.ComponentModel.Win32Exception>(() => caller.StartCalculation(0, call));
        // The mutex was released by the failing thread, so another thread can dispose.
        Assert.True(Task.Run(caller.Dispose).Wait(5000));
    }
}
