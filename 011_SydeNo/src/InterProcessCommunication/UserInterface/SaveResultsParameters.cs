/*
 * Carries the input and result file paths, the case identifier and an optional envelope number for
 * saving results.
 */
using System;

namespace SydeNo.InterProcessCommunication.UserInterface
{
    public class SaveResultsParameters
    {
        public string FilePath { get; set; }
        public string ResultFilePath { get; set; }
        public Guid CaseId { get; set; }
        public int? EnvelopeNumber { get; set; }
    }
}
