using System;
using QuaviFen.ConvertibleData;
using QuaviFen.Printing.LineToPrintWizards;

namespace QuaviFen.Assistants
{
    /// <summary>
    /// Base des assistants de calcul d'un paramètre
    /// </summary>
    public abstract class Assistant
    {
        public abstract bool CheckIntegrity();
    }

    public class AssistantBalay
    {
    }

    public class AssistantSchmitt
    {
    }

    public class AssistantChadeisson
    {
    }

    public abstract class AssistantCoefficientPousseeButee : Assistant
    {
    }

    /// <summary>
    /// Coefficient de poussée des terres au repos de Jaky : k0 = 1 - sin(φ)
    /// </summary>
    public class AssistantCoefficientPousseeTerresRepos : Assistant
    {
        public AssistantCoefficientPousseeTerresRepos()
        {
            AngleFrottement = new Data("φ", EnumDataType.Angle);
            CoefficientPousseeTerresRepos = new Data("k0", EnumDataType.SansUnite2Decimales);
            ErrorMessages = new ErrorMessages();
        }

        public AssistantCoefficientPousseeTerresRepos(Data angleFrottement) : this()
        {
            AngleFrottement.CopyFrom(angleFrottement);
            Calcule();
        }

        public Data AngleFrottement { get; set; }

        public Data CoefficientPousseeTerresRepos { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public ErrorMessages ErrorMessages { get; set; }

        private void Calcule()
        {
            if (AngleFrottement.IsNullOrVoid()) { CoefficientPousseeTerresRepos.IsVoid = true; return; }
            CoefficientPousseeTerresRepos.Value = 1d - Math.Sin(AngleFrottement.Value * Math.PI / 180d);
        }

        public void CopyFrom(AssistantCoefficientPousseeTerresRepos source)
        {
            AngleFrottement.CopyFrom(source.AngleFrottement);
            CoefficientPousseeTerresRepos.CopyFrom(source.CoefficientPousseeTerresRepos);
        }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            if (!DataHelper.DataBasicCheckIntegrity(AngleFrottement, ErrorMessages)) return false;
            Calcule();
            return true;
        }

        public LineToPrintWizardSols GetLineToPrintWizard(string libelle, string nomSol)
        {
            return new LineToPrintWizardSols
            {
                Action = libelle,
                NomCouche = nomSol,
                Coefficient = "k0",
                Phi = new Data(AngleFrottement),
                Valeur = new Data(CoefficientPousseeTerresRepos)
            };
        }
    }

    public class AssistantKayKpy
    {
    }

    public class AssistantTirant3d
    {
    }

    /// <summary>
    /// Lecture des tables de Kerisel et Absi
    /// </summary>
    public interface IKeriselAbsiReader
    {
    }
}

namespace QuaviFen.Assistants.Paroi
{
    public class AssistantParoi
    {
    }
}

namespace QuaviFen.DonneesInitiales
{
    /// <summary>
    /// Comportement d'un sol
    /// </summary>
    public enum EnumSoilBehavior
    {
        Drained,
        Undrained
    }
}
