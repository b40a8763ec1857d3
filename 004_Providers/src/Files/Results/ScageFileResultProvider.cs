/*
 * Base class for the result readers. The constructor resolves the project path to a result file
 * through ResultFilePathResolver and, only if that file already exists, opens it as a shared
 * LiteDB database and takes its "results" collection. Each derived class supplies a calculation
 * number and a decoder. Lookups build the key "{caseId}_{calculationNumber}" with an optional
 * "_{envelope}" suffix, fetch the stored bytes and hand them to the decoder. When no file existed
 * at construction, Results stays null and every query returns false, null or nothing instead of
 * failing.
 */
using System;
using System.Linq;
using CommonServiceLocator;
using LiteDB;
using SydeNo.InterProcessCommunication.UserInterface;
using SydeNo.Logging;

namespace Providers.Files.Results
{
    public abstract class ScageFileResultProvider<TOutput> : IDisposable where TOutput : class
    {
        private bool _disposedValue;
        private readonly LiteDatabase _dataBase;
        private readonly string _fileResult;

        public abstract int CalculationNumber { get; }
        
        protected abstract TOutput GetOutputFromStream(byte[] binaryResult);

        internal ILiteCollection<CalculationResult> Results { get;  }
        internal Guid CaseId { get; }

        protected ScageFileResultProvider(string filePath, Guid caseId)
        {
            CaseId = caseId;
            _fileResult = ResultFilePathResolver.GetResultFilePath(filePath);

            SafeLogger()?.Info(
                $"[ScageFileResultProvider] type={GetType().Name}, projectPath='{filePath ?? "<null>"}', " +
                $"resolved='{_fileResult ?? "<null>"}', exists={(!string.IsNullOrEmpty(_fileResult) && System.IO.File.Exists(_fileResult))}");

            // The file is never created here; because Results is set only in the constructor, an
            // instance built before any file existed keeps a null collection for its whole life.
            if (!string.IsNullOrEmpty(_fileResult) && System.IO.File.Exists(_fileResult))
            {
                ConnectionString connectionString = new ConnectionString()
                {
                    Filename = _fileResult,
                    Connection = ConnectionType.Shared
                };

                _dataBase = new LiteDatabase(connectionString); 
                Results = _dataBase.GetCollection<CalculationResult>("results");
            }
        }

        /// <summary>
        /// Logging is best effort: a failed service lookup yields null, and the null-conditional
        /// call in the constructor then skips the message.
        /// </summary>
        private static ILoggerService SafeLogger()
        {
            try
            {
                return ServiceLocator.Current.GetInstance<ILoggerService>();
            }
            catch
            {
                return null;
            }
        }   
        
        public bool HasResults(int? envelopeNumber = null)
        {
            if (Results is null)
                return false;
            return Results.Exists(x => x.Id == GetKey(CaseId, CalculationNumber, envelopeNumber));
        }

        public void DeleteAllResults()
        {
            if(Results is null)
                return;
            // A prefix match on "{caseId}_{calculationNumber}" catches the plain key and the
            // envelope keys; the ids are materialised into a list before any delete runs.
            var items = Results.Find(x=>x.Id.StartsWith(string.Format("{0}_{1}",CaseId,CalculationNumber))).Select(x => x.Id).ToList();
            foreach (var item in items)
                Results.Delete(new BsonValue(item));
        }

        /// <summary>
        /// Returns null (the default for a class type) when there is no database or no record under
        /// the key; otherwise it returns the derived decoder's output.
        /// </summary>
        public TOutput GetResults(int? envelopeNumber = null)
        {
            var bytes = GetResultFromStream(envelopeNumber);
            return bytes != null ? GetOutputFromStream(bytes) : default(TOutput);
        }

        private byte[] GetResultFromStream(int? envelopeNumber)
        {
            if(Results is not null)
            {
                var content = Results.FindById(GetKey(CaseId, CalculationNumber, envelopeNumber));
                if (content != null)
                    return content.Data;
            }
            return null;
        }

        /// <summary>
        /// Example: case id g, calculation 4 and no envelope give "g_4"; envelope 2 gives "g_4_2".
        /// HasResults and GetResultFromStream depend on this format, and DeleteAllResults depends
        /// on its prefix.
        /// </summary>
        protected string GetKey(Guid casGuid, int typeCalcul, int? envelopeNumber)
        {
            if (envelopeNumber == null)
                return $"{casGuid}_{typeCalcul}";
            return $"{casGuid}_{typeCalcul}_{envelopeNumber}";
        }
        
        /// <summary>
        /// _disposedValue makes repeated calls dispose the database only once; the null-conditional
        /// covers providers that never opened a file.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _dataBase?.Dispose();
                }

                _disposedValue = true;
            }
        }
        
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        
    }
}
