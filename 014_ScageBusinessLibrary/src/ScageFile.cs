using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Options;
using Unity;

namespace ScageBusinessLibrary
{
	/// <summary>
	/// What a project file holds: its cases, the stand-alone calculator and the project settings.
	/// </summary>
	public class ScageFile : IScageFile
	{
		[InjectionConstructor]
		public ScageFile(ICaseManager projectCaseManager, IReinforcedConcreteCalculator reinforcedConcreteCalculator, IProjectInfos projectInfos)
		{
			ProjectCaseManager = projectCaseManager;
			ReinforcedConcreteCalculator = reinforcedConcreteCalculator;
			ProjectInfos = projectInfos;
		}

		public ICaseManager ProjectCaseManager { get; }

		public IReinforcedConcreteCalculator ReinforcedConcreteCalculator { get; set; }

		public IProjectInfos ProjectInfos { get; set; }

		public bool IsReadOnly { get; set; }
	}
}
