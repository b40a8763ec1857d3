/*
 * Serves one request/response exchange on a connected socket: read a 32-bit protocol version, read
 * the typed input, compute the result, then write a status message followed by the result.
 * Subclasses supply input parsing, the computation and result serialization. While GetResult runs,
 * it can call SendAdvancement to push progress messages on the same socket. Each reply starts with
 * a small message holding OutputProtocolVersion and a status code: 1 for OK, 0 for progress, -2
 * for a version mismatch or a failed computation, and -1 for any other error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using SydeNo.InterProcessCommunication.Kernel.Logging;

namespace SydeNo.InterProcessCommunication.Kernel
{
    public abstract class KernelService<TInput, TOutput> : IKernelService<TInput, TOutput>
        where TInput : class
        where TOutput : class
    {
        /// <summary>
        /// A single field, so progress goes only to the connection from the latest
        /// HandleCommunication call; it is cleared before error replies and at the end so that no
        /// progress follows them.
        /// </summary>
        private Socket _currentSocket;
        public abstract int OutputProtocolVersion { get; }

        public abstract int InputProtocolVersion { get; }

        public int PortNumber { get; }

        public void HandleCommunication(Socket socket)
        {
            _currentSocket = socket;
            try
            {
                KernelLogger.Logger.Info("Connected");
                
                // ownsSocket is true, so disposing the writer below also closes the socket.
                var socketStream = new NetworkStream(socket, true);

                var reader = new BinaryReader(socketStream);
                // BinaryReader reads the version as four little-endian bytes.
                var protocolVersion = reader.ReadInt32();
                KernelLogger.Logger.Info($"Protocol version : {protocolVersion}");
                if (protocolVersion != InputProtocolVersion)
                {
                    KernelLogger.Logger.Error($"Wrong protocol version {protocolVersion} shoud be {InputProtocolVersion}");
                    _currentSocket = null;
                    socket.Send(InterProcessUtils.GetSmallMessage(new List<ValueType> {OutputProtocolVersion, -2}));
                    return;
                }
                var input = GetInputFromMessage(reader);

                TOutput output;
                try
                {
                    // An exception from the computation is answered with -2 instead of the -1 sent
                    // by the outer handler.
                    output = GetResult(input);
                }
                catch (Exception)
                {
                    _currentSocket = null;
                    socket.Send(InterProcessUtils.GetSmallMessage(new List<ValueType> {OutputProtocolVersion, -2}));
                    return;
                }

                using (var writer = new BinaryWriter(socketStream))
                {
                    writer.Write(InterProcessUtils.GetSmallMessage(new List<ValueType>
                    {
                        OutputProtocolVersion,
                        1 // OK
                    }));
                    WriteResultToOutput(output, writer);
                }
            }
            catch (Exception e)
            {
                KernelLogger.Logger.Error("Problem reading data");
                KernelLogger.Logger.Error(e.Message);
                KernelLogger.Logger.Error(e.StackTrace);

                socket.Send(InterProcessUtils.GetSmallMessage(new List<ValueType>
                {
                    OutputProtocolVersion,
                    -1 // general error
                }));
            }

            _currentSocket = null;
        }

        public void SendAdvancement(double percentage)
        {
            // Does nothing outside HandleCommunication or after an error reply, because the socket
            // reference is null then.
            if (_currentSocket != null)
            {
                KernelLogger.Logger.Info($"Sending advancement : {percentage} %");
                var bytes = InterProcessUtils.GetSmallMessage(new List<ValueType>
                {
                    OutputProtocolVersion,
                    0, // advancement
                    percentage
                });

                _currentSocket.Send(bytes);
            }
        }

        protected abstract TInput GetInputFromMessage(BinaryReader reader);

        public abstract TOutput GetResult(TInput input);

        protected abstract void WriteResultToOutput(TOutput output, BinaryWriter writer);

        public KernelService(int portNumber)
        {
            PortNumber = portNumber;
        }
    }
}
