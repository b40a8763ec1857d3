/*
 * Describes a file format's software version and extension, and a result record's sizes and
 * settable location.
 */
namespace Providers.Foxta.Results;

public interface IFileFormat
{
    string SoftwareVersion { get; }
    string SoftwareExtension { get; }
}

public interface IResultRecord
{
    long HeaderSize { get; }
    long ContentSize { get; }
    long TotalSize { get; }
    long Location { get; set; }
}
