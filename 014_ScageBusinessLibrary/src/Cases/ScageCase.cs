/*
 * Groups a project and its print parameters with a name, description and favorite flag; each new
 * case gets a fresh Guid unless Id is reassigned.
 */
using ScageBusinessLibrary.Print;
using System;

namespace ScageBusinessLibrary.Cases
{
    [Serializable]
    public class ScageCase : IScageCase
    {
        public bool IdInitialized { get; set; }
        public bool IsFavorite { get; set; }
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public IScageProject ScageProject { get; set; }
        public IPrintParameters PrintParameters { get; set; }

        /// <summary>
        /// Neither argument is checked, so a case can hold a null project or print parameters.
        /// </summary>
        public ScageCase(IScageProject project, IPrintParameters printParameters)
        {
            ScageProject = project;
            PrintParameters = printParameters;
        }
    }
}
