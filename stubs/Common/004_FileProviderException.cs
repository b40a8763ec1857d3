// Stand-in for the Common package (not served here): the file-reading exception that part 004 throws and 016 catches.
using System;

namespace Common.Exceptions
{
    /// <summary>
    /// What was wrong in a file that a provider read.
    /// </summary>
    public enum FileProviderExceptionType
    {
        WrongInformations,
        MissingLevels,
        MissingExcelRefLevels
    }

    /// <summary>
    /// Raised by a file provider when the file's content cannot be used; ExceptionType tells why.
    /// </summary>
    public class FileProviderException : Exception
    {
        public FileProviderException(FileProviderExceptionType exceptionType) : base(exceptionType.ToString())
        {
            ExceptionType = exceptionType;
        }

        public FileProviderExceptionType ExceptionType { get; }
    }
}
