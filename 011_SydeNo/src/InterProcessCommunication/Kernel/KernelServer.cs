/*
 * Runs one TCP listener on the loopback address for each kernel service, each on its own
 * thread-pool task, and hands every accepted connection to its service on a further task, closing
 * the socket when the service returns. Start blocks the caller while the listeners run. The
 * stopwatch it waits on is shared and is replaced on every accepted connection, so Start returns
 * only after 30 minutes pass with no new connection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SydeNo.InterProcessCommunication.Kernel.Logging;
using SydeNo.Logging;

namespace SydeNo.InterProcessCommunication.Kernel
{
    public class KernelServer : IKernelServer
    {
        private readonly List<IKernelService> _kernelServices;
        private readonly List<Socket> _sockets = new List<Socket>();
        private const int ProcessTimeOut = 1800 * 1000; // 30 minutes in ms
        private const int MaxConnection = 100;
        /// <summary>
        /// Set only by the finalizer; the accept loops read it only between connections.
        /// </summary>
        private bool _stopServer;
        private Stopwatch _timer;

        public KernelServer(List<IKernelService> kernelService)
        {
            _kernelServices = kernelService;
        }

        public void Start()
        {
            KernelLogger.Logger.Info("Start kernel server process");
            _timer = Stopwatch.StartNew();
            foreach (var service in _kernelServices)
            {
                Task.Run(() => { StartServer(service); });
            }

            while (_timer.ElapsedMilliseconds < ProcessTimeOut)
            {
                // blocking loop won't shutdown when server is waiting connections
                Thread.Sleep(10);
            }

            KernelLogger.Logger.Info("Server process shut down");
        }

        private void StartServer(IKernelService service)
        {
            var ipAddress = IPAddress.Parse("127.0.0.1");
            var endpoint = new IPEndPoint(ipAddress, service.PortNumber);
            var listener = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
           _sockets.Add(listener);
            try
            {
                listener.Bind(endpoint);
                // The backlog is MaxConnection / 10 = 10 pending connects; it limits queued
                // connects, not how many connections are handled at once.
                listener.Listen(MaxConnection / 10);
                while (!_stopServer)
                {
                    KernelLogger.Logger.Info("Waiting for a connection...");
                    // Blocks until a client connects. An exception here or in Bind, such as a port
                    // already in use, is logged below and ends only this service's listener.
                    var handler = listener.Accept();
                    _timer = Stopwatch.StartNew();

                    Task.Run(() =>
                    {
                        // assume the kernel service know what he intend to do with the socket when communication is ok
                        service.HandleCommunication(handler);
                        handler.Close();
                    });
                }
            }
            catch (Exception e)
            {
                KernelLogger.Logger.Error(e.ToString());
            }
        }

        ~KernelServer()
        {
            _stopServer = true;
        }
    }
}
