/*
 * Keeps a list of cases and a current case; the favorite and non-favorite views filter that list
 * again on each read.
 */
using ScageBusinessLibrary.Print;
using System.Collections.Generic;
using System.Linq;
using Unity;

namespace ScageBusinessLibrary.Cases
{
	public class CaseManager : ICaseManager
	{

		public IEnumerable<IScageCase> FavoriteCases => Cases?.Where(n => n.IsFavorite);
		public IEnumerable<IScageCase> NotFavoriteCases => Cases?.Where(n => !n.IsFavorite);
		public IList<IScageCase> Cases { get; set; }
		public IScageCase CurrentCase { get; set; }
		public void Add(IScageCase scageCase)
		{
			Cases.Add(scageCase);
		}
		/// <summary>
		/// Removing a case leaves CurrentCase untouched, even if it pointed at that case.
		/// </summary>
		public void Delete(IScageCase scageCase)
		{
			Cases.Remove(scageCase);
		}
		public CaseManager()
		{
			Cases = new List<IScageCase>();
		}
		/// <summary>
		/// Unity builds through this constructor, which seeds the list with the injected case and
		/// makes it current.
		/// </summary>
		[InjectionConstructor]
		public CaseManager(IScageCase scageCase) : this()
		{
			Cases.Add(scageCase);
			CurrentCase = scageCase;
		}
	}
}
