/*
 * Launches a kernel server process and exchanges binary messages with it over localhost TCP, one
 * port per service number. StartCalculation first makes sure the server runs, then on a worker
 * task connects with retries, sends the output protocol version followed by the service's input
 * bytes, and reads response frames until one carries a positive result code, which hands the
 * reader to the service. The whole exchange is bounded by a 30-minute wait, after which the
 * service is told of the timeout. The mutex serializes launching and Dispose, which share the
 * process field, and GetPorts shifts the caller's own ports list in place before each launch.
 */
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SydeNo.Exceptions;
using SydeNo.Logging;

namespace SydeNo.InterProcessCommunication.UserInterface
{
    public class KernelCaller: IDisposable, IKernelCaller
    {
        /// <summary>
        /// Twenty attempts with a 500 ms pause after each failure give the server about ten seconds
        /// to open its listener.
        /// </summary>
        static readonly int SOCKET_CONNECTION_ATTEMPT_COUNT = 20;
        static readonly int SOCKET_CONNECTION_ATTEMPT_DELAY = 500;
        private readonly List<int> _ports;
        private readonly string _processName;
        private readonly Mutex _kernelServerMutex = new Mutex();
        private Process? _kernelServer;

        /// <summary>
        /// 1,800,000 ms is 30 minutes; it bounds the whole connect, send and receive task in
        /// StartCalculation.
        /// </summary>
        private const int TimeOut = 1800000; //30 minutes 

        public KernelCaller(string processName, List<int> ports)
        {
            this._processName = processName;
            this._ports = ports;
        }

        public void StartCalculation(int serviceNumber, IKernelCallerService service)
        {
            // Service numbers index the ports list; a number past its end returns at once, without
            // launching the server or calling HandleTimeOut.
            if (serviceNumber >= _ports.Count)
                return;

            LaunchKernelServer();

            //Work around as when we cannot access a TCP listener in a given time, it just blocks
            if (!Task.Run(() =>
            {
                var client = new TcpClient();
                int i = 0;

                // The counter lives outside the loop so that reaching the attempt count afterwards
                // means every connect failed.
                for (; i < SOCKET_CONNECTION_ATTEMPT_COUNT; ++i)
                {
                    try
                    {
                        client.Connect("127.0.0.1", _ports[serviceNumber]);
                        break;
                    }
                    catch (Exception) //When can't: simply wait
                    {
                        Thread.Sleep(SOCKET_CONNECTION_ATTEMPT_DELAY);
                    }
                }

                // This return ends the task normally, so Wait succeeds and the service output is
                // left as it was.
                if (i == SOCKET_CONNECTION_ATTEMPT_COUNT)
                {
                    ServiceLocator.Current.GetInstance<ILoggerService>().Error("Cannot connect to server, timeout expired");
                    return;
                }

                var stream = client.GetStream();

                // A request is the protocol version as a four-byte little-endian int followed by
                // the service message; version 3 with a 10-byte message gives 14 bytes.
                var protocolMessage = InterProcessUtils.GetSmallMessage(new List<ValueType>() { service.OutputProtocolVersion });
                var message = service.GetMessageFromInput();
                var totalMessage = new byte[protocolMessage.Length + message.Length];

                protocolMessage.CopyTo(totalMessage, 0);
                message.CopyTo(totalMessage, protocolMessage.Length);
                message = totalMessage;

                stream.Write(message, 0, message.Length);
                stream.Flush();

                int resultCode = -1;
                List<byte> responseBytes = new() { };
                byte[] data = new byte[2000000]; // 2 Mo
                int bytes = 0;
                BinaryReader? reader = null;


                do //infinite loop as long as the server did not return something signifying that there is a result to read
                {
                    responseBytes.Clear();
                    int totalBytesRead = 0;

                    // Reading continues while the last read returned bytes or more are pending; it
                    // ends on a read returning 0 with nothing available, which for a NetworkStream
                    // means the server closed its sending side.
                    do //Deal with the data sent in pieces
                    {
                        bytes = stream.Read(data, 0, data.Length);
                        totalBytesRead += bytes;
                        for (int j = 0; j < bytes; ++j)
                            responseBytes.Add(data[j]);
                    } while (stream.DataAvailable || bytes > 0);

                    //We have read all the data
                    reader = new BinaryReader(new MemoryStream(responseBytes.ToArray()));

                    // Each frame starts with two four-byte ints, the protocol version and the
                    // result code, so any payload begins at byte 8.
                    var protocolVersion = reader.ReadInt32(); //First the message will indicate the server version, 
                    if (protocolVersion != service.InputProtocolVersion) //we check it is indeed what we are expecting
                    {
                        ServiceLocator.Current.GetInstance<ILoggerService>().Error($"Wrong protocol version {protocolVersion} should be {service.InputProtocolVersion}");
                        return;
                    }

                    resultCode = reader.ReadInt32(); //Then we check the result code

                    // Code 0 with more than 16 bytes carries a progress double after the header;
                    // code 0 with 16 bytes or fewer goes on to the next frame without reporting.
                    if (resultCode == 0 && totalBytesRead > 16) //We received an advancement result
                    {
                        service.ReceiveAdvancement(reader.ReadDouble());
                    }
                    else if (resultCode < 0)
                    {
                        ServiceLocator.Current.GetInstance<ILoggerService>().Error("Problem reading data");
                        return;
                    }
                } while (resultCode == 0);

                // Only a positive code leaves the loop, and no double was read for it, so the
                // service reads its payload from byte 8.
                service.ComputeOutputFromString(serviceNumber, reader);

                client.Close();
            }).Wait(TimeOut))
            {
                // Wait returns false only when the task is still running after 30 minutes; the
                // task is not cancelled. An exception inside the task comes out of Wait as an
                // AggregateException instead of reaching this branch.
                var logger = ServiceLocator.Current.GetInstance<ILoggerService>();
                // timeout expired, use already obtained output
                service?.HandleTimeOut();
                logger.Info("Server timed out");
            };
        }

        /// <summary>
        /// Moves each port up by one until no active TCP listener uses it and it occurs once in the
        /// list. With ports [5000, 5001] and one listener on 5000, the first port goes to 5001,
        /// then to 5002 because 5001 now appears twice, giving [5002, 5001]. The listener snapshot
        /// is taken once, before the loop.
        /// </summary>
        private void GetPorts()
        {
            var logger = ServiceLocator.Current.GetInstance<ILoggerService>();

            logger.Debug("Looking for port for kernel server");
            var stopWatch = Stopwatch.StartNew();
            var globalProperties = IPGlobalProperties.GetIPGlobalProperties();
            var ips = globalProperties.GetActiveTcpListeners();

            for (int i = 0; i < _ports.Count; ++i)
            {
                bool isOk = false;

                while (!isOk)
                {
                    isOk = true;
                    foreach (var ip in ips)
                    {
                        if (ip.Port == _ports[i] || _ports.Count(x => x == _ports[i]) > 1)
                        {
                            isOk = false;
                            ++_ports[i];
                            break;
                        }
                    }
                }
            }

            logger.Debug($"Looking for port time : {stopWatch.ElapsedMilliseconds} ms");
        }

        /// <summary>
        /// A new process is made only when none exists or the last one exited; ports are recomputed
        /// only then, so StartCalculation connects to the ports the running server was given.
        /// </summary>
        private void LaunchKernelServer()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("Starting server process");
            _kernelServerMutex.WaitOne();
            try
            {
            if (_kernelServer == null || _kernelServer.HasExited)
            {
                _kernelServer = new Process();

                GetPorts();
                var processArgsBuilder = new System.Text.StringBuilder();
                foreach (var port in _ports)
                {
                    // Ports are passed space-separated, so [5002, 5001] becomes "5002 5001 " with
                    // a trailing space.
                    processArgsBuilder.Append(port.ToString());
                    processArgsBuilder.Append(" ");
                }
                _kernelServer.StartInfo.Arguments = processArgsBuilder.ToString();
                _kernelServer.StartInfo.UseShellExecute = false;
                _kernelServer.StartInfo.CreateNoWindow = true;
                _kernelServer.StartInfo.RedirectStandardOutput = true;
                _kernelServer.StartInfo.RedirectStandardError = true;
                _kernelServer.StartInfo.RedirectStandardInput = true;


                _kernelServer.StartInfo.FileName = this._processName;
                // A kernel built without its own launcher (a .dll) is started through the dotnet
                // host, with the assembly path ahead of the ports.
                if (this._processName.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                {
                    _kernelServer.StartInfo.FileName = "dotnet";
                    // For kernel.dll this runs dotnet with the quoted path followed by the ports;
                    // the quotes keep a path containing spaces as one argument.
                    _kernelServer.StartInfo.Arguments = "\"" + this._processName + "\" " + _kernelServer.StartInfo.Arguments;
                }

                try
                {
                    _kernelServer.Start();
                }
                catch
                {
                    // A server that could not start is forgotten, so the next call tries again.
                    _kernelServer = null;
                    throw;
                }
                // Asynchronous reads keep the redirected output and error pipes drained, since a
                // child that fills such a pipe blocks on its next write.
                _kernelServer.BeginOutputReadLine();
                _kernelServer.BeginErrorReadLine();
                _kernelServer.StandardInput.Close(); //Probably useless
            }
            }
            finally
            {
                // Released even when the start throws, so Dispose and other callers do not wait forever.
                _kernelServerMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Kills the server and its child processes under the mutex; any failure, such as the
        /// process exiting in between, is ignored.
        /// </summary>
        public void Dispose()
        {
            _kernelServerMutex.WaitOne();
            try
            {
                if (_kernelServer != null && !_kernelServer.HasExited)
                    _kernelServer.Kill(true);
            }
            catch (Exception) { }
            finally
            {
                _kernelServerMutex.ReleaseMutex();
            }
        }
    }
}
