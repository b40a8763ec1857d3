using System;
using System.IO;

namespace Scage.Validation
{
    /// <summary>
    /// Ecrit les traces de validation dans un fichier .log et/ou dans la console
    /// selon le mode demande au lancement (--verbose).
    /// </summary>
    internal class ValidationLog : IDisposable
    {
        private readonly bool _verbose;
        private StreamWriter _fileWriter;

        public ValidationLog(bool verbose)
        {
            _verbose = verbose;
        }

        public void OpenFile(string path)
        {
            // Overwrites any existing file, since append is false. AutoFlush pushes each line to
            // disk as it is written, so lines are kept even if Dispose is never called.
            _fileWriter = new StreamWriter(path, false) { AutoFlush = true };
        }

        /// <summary>
        /// Without OpenFile and without verbose mode, the message is silently dropped.
        /// </summary>
        public void Write(string message)
        {
            string line = $"[{DateTime.Now:HH:mm:ss}] {message}";

            _fileWriter?.WriteLine(line);

            if (_verbose)
            {
                try { Console.WriteLine(line); }
                catch { /* pas de console attachee */ }
            }
        }

        public void Dispose()
        {
            _fileWriter?.Dispose();
            // Clearing the field makes a second Dispose, or any later Write to the file, a no-op.
            _fileWriter = null;
        }
    }
}
