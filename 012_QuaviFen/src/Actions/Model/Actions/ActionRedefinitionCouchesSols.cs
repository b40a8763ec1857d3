/*
 * Models a phase action that redefines soil layers: the soil being changed and a Soil describing
 * it after the change. The default constructor sets the action type and creates the post-change
 * soil. The phase constructor chains to it first, so both are in place before ParentPhase is set.
 */
using QuaviFen.DonneesInitiales;
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Redéfinition des couches de sol
    /// </summary>
    public class ActionRedefinitionCouchesSols : KReaAction
    {
        public ActionRedefinitionCouchesSols()
        {
            TypeAction = EnumActions.RedefinitionCouchesSols;
            // Created here so the property is not null right after construction; XmlSerializer
            // builds through this parameterless constructor and then assigns the value it reads.
            SolApresModifications = new Soil();
        }

        public ActionRedefinitionCouchesSols(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

        /// <summary>
        /// Couche de sol redéfinie (référence rétablie après lecture)
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Soil SolAModifier { get; set; }

        /// <summary>
        /// Couche de sol après la redéfinition
        /// </summary>
        public Soil SolApresModifications { get; set; }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            return !ErrorMessages.HasError;
        }

        public override string GetLocalizedActionName()
        {
            // GetType() returns the runtime type, so the 3D subclass looks up
            // "Actions.ActionRedefinitionCouchesSols3D" rather than this class's key.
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
