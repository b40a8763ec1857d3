/*
 * Adds a load family to deactivable actions and opts them into excavation or backfill filtering.
 * An action that does not activate reports its target's family, not its own.
 */
using QuaviFenV5.CasDeCharges;

namespace QuaviFenV5.Actions
{
	public abstract class ActionDesactivableCombinable : ActionDesactivable, ICombinable
	{
		private Famille _familly;

		protected override bool IsDesactivatedByExcRemb()
		{
			return true;
		}

		public Famille Familly
		{
			get
			{
				if (TypeActivation == EnumActiverDesactiver.Activer)
				{
					return _familly;
				}

				return (ActionCible as ICombinable)?.Familly;
			}
			set
			{
				_familly = value;
			}
		}

		protected ActionDesactivableCombinable()
		{
		}
	}
}
