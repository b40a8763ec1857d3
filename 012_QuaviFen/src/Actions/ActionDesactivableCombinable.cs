/*
 * Adds a load family to reversible actions. In GetDesactivableActions, these actions can no longer
 * be targeted once an excavation or backfill follows on the same wall side.
 */
using System.Xml.Serialization;
using QuaviFen.CasDeCharges;

namespace QuaviFen.Actions
{
    /// <summary>Classe abstraite d'actions rversibles combinables.
    /// </summary>
    public abstract class ActionDesactivableCombinable : ActionDesactivable, ICombinable
    {
        #region Champs
        Famille _familly;
        #endregion
        #region Constructeurs
        protected override bool IsDesactivatedByExcRemb()
        {
            return true;
        }
        /// <summary>Instancie la classe <see cref="QuaviFen.Actions.ActionDesactivableCombinable" />. </summary>
        protected ActionDesactivableCombinable()
        {
        }

        #endregion
        #region Proprits
        [XmlIgnore]
        public Famille Familly
        {
            // Activations return their own family. Modifications and deactivations return their
            // target's family, or null when the target is missing or not combinable.
            get
            {
                if (TypeActivation == EnumActiverDesactiver.Activer)
                    return _familly;
                else
                    return (ActionCible as ICombinable)?.Familly;
            }
            set { _familly = value; }
        }
        #endregion


    }
}
