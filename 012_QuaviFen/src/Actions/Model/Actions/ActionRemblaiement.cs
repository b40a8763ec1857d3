/*
 * Represents backfilling in a phase: a base level for the fill, the fill soil whose top marks the
 * fill's top, and an associated slope-or-berm option. The constructor creates all three. The phase
 * constructor chains to it before setting the parent phase. Validation, printing, reading and
 * transposing leave these values untouched.
 */
using System.Collections.Generic;
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Remblaiement
    /// </summary>
    public class ActionRemblaiement : KReaAction
    {
        public ActionRemblaiement()
        {
            TypeAction = EnumActions.Remblaiement;
            optionTalusRisberme = new OptionTalusRisberme();
            // Writes the backing field rather than the virtual property, so an override in a
            // derived class does not run before that class's own constructor body.
            _niveauBaseRemblai = new Data("zb", EnumDataType.DistanceCote);
            SolRemblai = new Soil();
        }

        public ActionRemblaiement(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

        /// <summary>
        /// Talus ou risberme associé
        /// </summary>
        public OptionTalusRisberme optionTalusRisberme { get; set; }

        /// <summary>
        /// Backing store for NiveauBaseRemblai, whose accessors are virtual so a subclass can
        /// replace them.
        /// </summary>
        private Data _niveauBaseRemblai;

        /// <summary>
        /// Niveau de la base du remblai
        /// </summary>
        public virtual Data NiveauBaseRemblai { get { return _niveauBaseRemblai; } set { _niveauBaseRemblai = value; } }

        /// <summary>
        /// Sol du remblai (son toit est le haut du remblai)
        /// </summary>
        public Soil SolRemblai { get; set; }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            return !ErrorMessages.HasError;
        }

        public override string GetLocalizedActionName()
        {
            return Project.Localizer[string.Format("Actions.{0}", GetType().Name), Localization.LocalizedGroup.Enumerations];
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            return new List<string> { GetLocalizedActionName() };
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
        }

        public override void Transpose(double refValue)
        {
        }
    }
}
