/*
 * A file's case manager, calculator, project information and read-only flag.
 */
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Options;

namespace ScageBusinessLibrary
{
	public interface IScageFile
	{
		ICaseManager ProjectCaseManager { get; }
		IReinforcedConcreteCalculator ReinforcedConcreteCalculator { get; set; }
		IProjectInfos ProjectInfos { get; set; }
		bool IsReadOnly { get; set; }
	}
}
