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
            InitDataMembers();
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
            _niveauApplication = DataHelper.GetInitializedData(_niveauApplication, "z", EnumDataType.DistanceCote);
        }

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
