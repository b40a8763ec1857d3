/*
 * Models an anchor tie that can be deactivated. Its data are head level, stiffness, prestress,
 * angle, free and bonded lengths, and minimum and maximum forces. It also holds a working mode,
 * options for elastoplastic behaviour and prestress change, and a tie assistant. The constructor
 * sets the type and calls InitDataMembers to give each Data its symbol and data type; the phase
 * constructor does this first and then sets ParentPhase. Checking, printing, reading and
 * transposing leave all values as they are.
 */
using QuaviFen.Assistants;
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Tirant d'ancrage
    /// </summary>
    public class ActionTirant : ActionDesactivable
    {
        public ActionTirant()
        {
            TypeAction = EnumActions.Tirant;
            // InitDataMembers is virtual and called from the constructor, so a subclass override
            // runs before that subclass's own constructor body and cannot rely on fields that body
            // sets.
            InitDataMembers();
        }

        public ActionTirant(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

        private Data _niveauApplication;

        /// <summary>
        /// Niveau de la tête du tirant
        /// </summary>
        public virtual Data NiveauApplication { get { return _niveauApplication; } set { _niveauApplication = value; } }

        /// <summary>
        /// Initialisation des données du tirant
        /// </summary>
        protected virtual void InitDataMembers()
        {
            // Uses the backing field, not the virtual NiveauApplication property, so an overridden
            // accessor is bypassed during initialization.
            _niveauApplication = DataHelper.GetInitializedData(_niveauApplication, "z", EnumDataType.DistanceCote);
            Raideur = DataHelper.GetInitializedData(Raideur, "K", EnumDataType.Raideur);
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort);
            Angle = DataHelper.GetInitializedData(Angle, "α", EnumDataType.Angle);
            LongueurUtile = DataHelper.GetInitializedData(LongueurUtile, "Lu", EnumDataType.DistanceCote);
            LongueurScellement = DataHelper.GetInitializedData(LongueurScellement, "Ls", EnumDataType.DistanceCote);
            EffortMinimal = DataHelper.GetInitializedData(EffortMinimal, "Fmin", EnumDataType.Effort);
            EffortMaximal = DataHelper.GetInitializedData(EffortMaximal, "Fmax", EnumDataType.Effort);
        }

        public Data Raideur { get; set; }
        public Data Precontrainte { get; set; }
        public Data Angle { get; set; }
        public Data LongueurUtile { get; set; }
        public Data LongueurScellement { get; set; }
        public Data EffortMinimal { get; set; }
        public Data EffortMaximal { get; set; }
        /// <summary>
        /// Not set by the constructor: a new tie starts as Bilateral, with both options false and
        /// AssistantTirantv2 null.
        /// </summary>
        public EnumModeTravail ModeTravail { get; set; }
        public bool OptionElastoplastique { get; set; }
        public bool ChangePrecontrainte { get; set; }

        public AssistantTirant AssistantTirantv2 { get; set; }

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
