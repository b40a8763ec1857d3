/*
 * Records the soil state chosen for the rheological coefficient α and reads everything else from
 * the shared ProgramSoilType instance. The soil type and the Data parameter are looked up from
 * EtatSol on every access. Both are XmlIgnore, so only the state is serialized.
 */
using System.Xml.Serialization;
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;

namespace QuaviFen.Assistants
{
    public class AssistantCoefRheologiqueAlpha : Assistant
    {
        #region Properties

        public ProgramSoilType.EnumSoilTypeState EtatSol { get; set; }

        [XmlIgnore]
        public ProgramSoilType.EnumSoilType TypeSol
        {
            get { return ProgramSoilType.Instance.GetSoilTypeNameFromState(EtatSol); }
        }

        [XmlIgnore]
        public Data ParametreRheologique
        {
            // SoilTypes is indexed by the state itself, so a change to EtatSol is seen on the next
            // read.
            get { return ProgramSoilType.Instance.SoilTypes[EtatSol]; }
        }

        #endregion

        #region Constructors

        public AssistantCoefRheologiqueAlpha()
        {
            EtatSol = ProgramSoilType.EnumSoilTypeState.Tourbe_NormalementConsolide;
        }
        #endregion

        #region Methods

        public void CopyFrom(AssistantCoefRheologiqueAlpha source)
        {
            EtatSol = source.EtatSol;
            ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        public override bool CheckIntegrity()
        {
            // No inputs are validated here, so after clearing, the result rests only on the base
            // class HasError.
            ErrorMessages.Clear();

            return !HasError;
        }
        #endregion

        public const ProgramSoilType.EnumSoilTypeState EtatSolDefaultValue =
            ProgramSoilType.EnumSoilTypeState.Tourbe_NormalementConsolide;
    }
}
