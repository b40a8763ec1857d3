/*
 * Base for one kernel request and reply: subclasses give the protocol versions, build the request
 * bytes and decode the reply. KernelCaller calls ComputeOutputFromString with a reader placed at
 * the payload; the payload bytes are first stored in a LiteDB file as a CalculationResult keyed by
 * case, service number and optional envelope number, then the reader is rewound and decoded into
 * Output. A timeout clears Output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommonServiceLocator;
using LiteDB;
using SydeNo.Exceptions;
using SydeNo.Logging;

namespace SydeNo.InterProcessCommunication.UserInterface
{
    public abstract class KernelCallerService<TInput, TOutput> : IKernelCallerService<TInput, TOutput>
        where TInput : class where TOutput : class
    {
        protected TInput _input;
        private readonly SaveResultsParameters _saveParameters;

        public KernelCallerService(SaveResultsParameters saveParameters, TInput input, Action<double> receiveAdvancement)
        {
            _saveParameters = saveParameters;
            _input = input;
            ReceiveAdvancement = receiveAdvancement; 
        }

        public Action<double>? ReceiveAdvancement { get; }
        public TOutput? Output { get; private set; }
        public abstract int OutputProtocolVersion { get; }
        public abstract int InputProtocolVersion { get; }
        public abstract byte[] GetMessageFromInput();

        public void ComputeOutputFromString(int serviceNumber, BinaryReader reader)
        {
            // The position is restored here as well because SaveInResultFile restores it only on
            // success, so decoding starts at the payload even after a failed save.
            var stream_pos = reader.BaseStream.Position;
            this.SaveInResultFile(serviceNumber, reader);
            reader.BaseStream.Position = stream_pos;
            this.Output = GetOutputFromString(reader);
        }

        protected abstract TOutput GetOutputFromString(BinaryReader reader);

        private void SaveInResultFile(int serviceNumber, BinaryReader reader)
        {
            var logger = ServiceLocator.Current.GetInstance<ILoggerService>();
            try
            {
                var resultPath = _saveParameters.ResultFilePath;
                logger.Info(
                    $"[SaveInResultFile] service={serviceNumber}, case={_saveParameters.CaseId}, " +
                    $"env={_saveParameters.EnvelopeNumber?.ToString() ?? "null"}, " +
                    $"ResultFilePath='{resultPath ?? "<null>"}'");
                if (string.IsNullOrEmpty(resultPath))
                {
                    logger.Error("[SaveInResultFile] ResultFilePath is empty — results will NOT be persisted.");
                    return;
                }

                // S'assurer que le dossier existe
                var dir = Path.GetDirectoryName(resultPath);
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    Directory.CreateDirectory(dir);

                // Shared mode lets several LiteDatabase instances, including ones in other
                // processes, open the same file.
                var cs = new LiteDB.ConnectionString
                {
                    Filename = resultPath,
                    Connection = LiteDB.ConnectionType.Shared
                };
                using var db = new LiteDatabase(cs);
                var col = db.GetCollection<CalculationResult>("results");

                // For case g, service 2 and envelope 5 the Id is g_2_5, and without an envelope
                // g_2; Upsert then replaces an earlier result with the same Id.
                var doc = new CalculationResult
                {
                    CalculationNumber = serviceNumber,
                    CaseId = _saveParameters.CaseId,
                    EnvelopeNumber = _saveParameters.EnvelopeNumber,
                    Id = _saveParameters.EnvelopeNumber is not null
                        ? $"{_saveParameters.CaseId}_{serviceNumber}_{_saveParameters.EnvelopeNumber.Value}"
                        : $"{_saveParameters.CaseId}_{serviceNumber}"
                };

                var pos = reader.BaseStream.Position;
                using (var ms = new MemoryStream())
                {
                    // CopyTo takes the bytes from the current position to the end, so only the
                    // payload after the frame header is stored.
                    reader.BaseStream.CopyTo(ms);
                    ms.Position = 0;
                    reader.BaseStream.Position = pos;
                    doc.Data = ms.ToArray();
                }

                col.Upsert(doc);
                logger.Info($"[SaveInResultFile] OK — Id='{doc.Id}', " +
                            $"DataSize={doc.Data?.Length ?? 0} bytes");
            }
            catch (Exception ex)
            {
                // Errors go to the exception manager and never stop ComputeOutputFromString from
                // decoding.
                SolnerexExceptionManager.HandleException(ex, null, ExceptionSeverity.Error, null);
            }         
        }

        public virtual void HandleTimeOut()
        {
            Output = null;
        }
    }
}
