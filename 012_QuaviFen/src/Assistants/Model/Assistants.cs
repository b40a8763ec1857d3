/*
 * Groups the parameter assistants that derive soil and wall inputs. Reaction coefficients are
 * computed by Balay from EM, α and a and by Schmitt from EM, α and EI, while Chadeisson's is typed
 * in. Earth pressure coefficients are Jaky's k0, kac and kpc from Coulomb's formula, and ka or kp
 * from Kerisel-Absi tables or a Coulomb assistant; anchor stiffness and wall sections complete the
 * set. Inputs and results are Data objects, and in the computing assistants an empty or unusable
 * input leaves the result empty instead of raising an error. Table lookups go through an
 * IKeriselAbsiReader passed in by the caller, and the print methods build LineToPrintWizard rows
 * from current values.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using QuaviFen.ConvertibleData;
using QuaviFen.Printing.LineToPrintWizards;
using QuaviFen.DonneesInitiales;

namespace QuaviFen.Assistants
{
    /// <summary>
    /// Base des assistants de calcul d'un paramètre
    /// </summary>
    public abstract class Assistant
    {
        protected Assistant()
        {
            ErrorMessages = new ErrorMessages();
        }

        [System.Xml.Serialization.XmlIgnore]
        public ErrorMessages ErrorMessages { get; set; }

        public bool HasError { get { return ErrorMessages.HasError; } }

        /// <summary>
        /// Ajoute le message à l'assistant et à la donnée
        /// </summary>
        public void AddError(Data data, string message)
        {
            // The message goes into the assistant's own list and, when a Data is given, into that
            // field's list too; a null data records it on the assistant only.
            ErrorMessages.Add(message);
            if (data != null) data.ErrorMessages.Add(message);
        }

        public abstract bool CheckIntegrity();
    }

    /// <summary>
    /// Coefficient de réaction de Ménard (Balay) : 1/kh = (a·α/2 + 0,133·(9a)^α) / EM
    /// </summary>
    public class AssistantBalay
    {
        public AssistantBalay()
        {
            ModuleDeformationPressiometriqueCouche = new Data("EM", EnumDataType.Pression);
            CoefficientRheologiqueCouche = new Data("α", EnumDataType.SansUnite2Decimales);
            ParametreDimensionnel = new Data("a", EnumDataType.DistanceCote);
        }

        public Data ModuleDeformationPressiometriqueCouche { get; set; }
        public Data CoefficientRheologiqueCouche { get; set; }
        public Data ParametreDimensionnel { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public Data CoefficientReaction
        {
            get
            {
                // The result is rebuilt on every read, so it follows the current inputs and is
                // never stored; XmlIgnore keeps it out of the saved file.
                Data kh = new Data("kh", EnumDataType.CoefficientReaction);
                // Any empty input returns kh with no value set.
                if (ModuleDeformationPressiometriqueCouche.IsNullOrVoid() || CoefficientRheologiqueCouche.IsNullOrVoid() || ParametreDimensionnel.IsNullOrVoid()) return kh;
                double a = ParametreDimensionnel.Value;
                double alpha = CoefficientRheologiqueCouche.Value;
                // 1/kh is computed first. Example: a = 1, α = 0.5 and EM = 10000 give (0.25 +
                // 0.133·9^0.5)/10000 = (0.25 + 0.399)/10000 = 0.649/10000, so kh ≈ 15408 in the
                // units the Data values are held in.
                double inverse = (a * alpha / 2d + 0.133 * Math.Pow(9d * a, alpha)) / ModuleDeformationPressiometriqueCouche.Value;
                // Only a positive inverse is turned into kh; a negative or NaN one, for example
                // from a negative a raised to a fractional α, leaves kh empty.
                if (inverse > 0) kh.Value = 1d / inverse;
                return kh;
            }
        }

        public void CopyFrom(AssistantBalay source)
        {
            ModuleDeformationPressiometriqueCouche.CopyFrom(source.ModuleDeformationPressiometriqueCouche);
            CoefficientRheologiqueCouche.CopyFrom(source.CoefficientRheologiqueCouche);
            ParametreDimensionnel.CopyFrom(source.ParametreDimensionnel);
        }

        public LineToPrintWizardSols GetLineToPrintWizard()
        {
            return new LineToPrintWizardSols { Coefficient = "kh (Balay)", Valeur = CoefficientReaction };
        }
    }

    /// <summary>
    /// Coefficient de réaction de Schmitt : kh = 2,1·(EM/α)^(4/3) / EI^(1/3)
    /// </summary>
    public class AssistantSchmitt
    {
        public AssistantSchmitt()
        {
            ModuleDeformationPressiometriqueCouche = new Data("EM", EnumDataType.Pression);
            CoefficientRheologiqueCouche = new Data("α", EnumDataType.SansUnite2Decimales);
            ProduitInertieMoyenEcran = new Data("EI", EnumDataType.ProduitInertie);
        }

        public Data ModuleDeformationPressiometriqueCouche { get; set; }
        public Data CoefficientRheologiqueCouche { get; set; }
        public Data ProduitInertieMoyenEcran { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public Data CoefficientReaction
        {
            get
            {
                Data kh = new Data("kh", EnumDataType.CoefficientReaction);
                if (ModuleDeformationPressiometriqueCouche.IsNullOrVoid() || CoefficientRheologiqueCouche.IsNullOrVoid() || ProduitInertieMoyenEcran.IsNullOrVoid()) return kh;
                // α and EI must be strictly positive: α divides EM and the cube root of EI is the
                // denominator, so zero would divide by zero.
                if (CoefficientRheologiqueCouche.Value <= 0 || ProduitInertieMoyenEcran.Value <= 0) return kh;
                // Example: EM = 4, α = 0.5 and EI = 27 give 2.1·8^(4/3)/27^(1/3) = 2.1·16/3 =
                // 11.2.
                kh.Value = 2.1 * Math.Pow(ModuleDeformationPressiometriqueCouche.Value / CoefficientRheologiqueCouche.Value, 4d / 3d) / Math.Pow(ProduitInertieMoyenEcran.Value, 1d / 3d);
                return kh;
            }
        }

        public void CopyFrom(AssistantSchmitt source)
        {
            ModuleDeformationPressiometriqueCouche.CopyFrom(source.ModuleDeformationPressiometriqueCouche);
            CoefficientRheologiqueCouche.CopyFrom(source.CoefficientRheologiqueCouche);
            ProduitInertieMoyenEcran.CopyFrom(source.ProduitInertieMoyenEcran);
        }

        public LineToPrintWizardSols GetLineToPrintWizard()
        {
            return new LineToPrintWizardSols { Coefficient = "kh (Schmitt)", Valeur = CoefficientReaction };
        }
    }

    /// <summary>
    /// Coefficient de réaction lu sur l'abaque de Chadeisson (φ, c) : la valeur lue est saisie
    /// </summary>
    public class AssistantChadeisson
    {
        public AssistantChadeisson()
        {
            AngleFrottement = new Data("φ", EnumDataType.Angle);
            Cohesion = new Data("c", EnumDataType.Cohesion);
            // kh is a field the user fills in from the chart; nothing in this class derives it
            // from φ and c.
            CoefficientReaction = new Data("kh", EnumDataType.CoefficientReaction);
        }

        public Data AngleFrottement { get; set; }
        public Data Cohesion { get; set; }
        public Data CoefficientReaction { get; set; }

        /// <summary>
        /// φ et c repris de la couche
        /// </summary>
        public void UpdateDefaultValuesFromSoil(Soil soil)
        {
            // Only φ and c are refreshed from the layer, so a kh already entered stays as it was.
            AngleFrottement.CopyFrom(soil.AngleFrottement);
            Cohesion.CopyFrom(soil.Cohesion);
        }

        public void CopyFrom(AssistantChadeisson source)
        {
            AngleFrottement.CopyFrom(source.AngleFrottement);
            Cohesion.CopyFrom(source.Cohesion);
            CoefficientReaction.CopyFrom(source.CoefficientReaction);
        }

        public LineToPrintWizardSols GetLineToPrintWizard()
        {
            // New Data objects are built for φ and kh, so the print row holds instances separate
            // from the assistant's own fields.
            return new LineToPrintWizardSols { Coefficient = "kh (Chadeisson)", Phi = new Data(AngleFrottement), Valeur = new Data(CoefficientReaction) };
        }
    }

    /// <summary>
    /// Base des assistants de coefficient de poussée / butée
    /// </summary>
    public abstract class AssistantCoefficientPousseeButee : Assistant
    {
    }

    /// <summary>
    /// kac et kpc par le théorème des états correspondants : kac = (1 - ka·cos δ) / tan φ, kpc = (kp·cos δ - 1) / tan φ,
    /// ka et kp de Coulomb (écran vertical, surface horizontale), δ = (δ/φ)·φ
    /// </summary>
    public static class KacKpcCalculator
    {
        public static double? ComputeKac(double phiDegrees, double deltaSurPhi)
        {
            return Compute(phiDegrees, deltaSurPhi, true);
        }

        public static double? ComputeKpc(double phiDegrees, double deltaSurPhi)
        {
            return Compute(phiDegrees, deltaSurPhi, false);
        }

        private static double? Compute(double phiDegrees, double deltaSurPhi, bool active)
        {
            // φ is converted from degrees, and δ is derived as the ratio times φ; φ = 30° with δ/φ
            // = 2/3 gives δ = 20°.
            double phi = phiDegrees * Math.PI / 180d;
            double delta = deltaSurPhi * phi;
            // A zero or negative φ returns null, which also keeps tan φ = 0 out of the final
            // division; δ at 90° or beyond makes cos δ ≤ 0 and is rejected too.
            if (phi <= 0 || Math.Cos(delta) <= 0) return null;
            double root = Math.Sin(phi + delta) * Math.Sin(phi) / Math.Cos(delta);
            // A negative product under the root returns null; this happens, for example, once φ +
            // δ passes 180° while sin φ stays positive.
            if (root < 0) return null;
            // The active case adds the root and the passive case subtracts it, so for passive a
            // root of 1 or more makes the denominator zero or negative and returns null.
            double denominator = active ? 1d + Math.Sqrt(root) : 1d - Math.Sqrt(root);
            if (denominator <= 0) return null;
            // k is Coulomb's ka or kp for a vertical wall and a horizontal surface.
            double k = Math.Cos(phi) * Math.Cos(phi) / (Math.Cos(delta) * denominator * denominator);
            // Example with φ = 30° and δ = 0: the root is 0.25, so ka = 0.75/1.5² ≈ 0.333 and kac
            // = (1 − 0.333)/tan 30° ≈ 1.155, while kp = 0.75/0.5² = 3 and kpc = (3 − 1)/0.577 ≈
            // 3.464.
            return active ? (1d - k * Math.Cos(delta)) / Math.Tan(phi) : (k * Math.Cos(delta) - 1d) / Math.Tan(phi);
        }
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
        }

        /// <summary>
        /// k0 is computed at once from the given φ, so an assistant built this way already holds
        /// its result before any CheckIntegrity call.
        /// </summary>
        public AssistantCoefficientPousseeTerresRepos(Data angleFrottement) : this()
        {
            AngleFrottement.CopyFrom(angleFrottement);
            Calcule();
        }

        public Data AngleFrottement { get; set; }

        public Data CoefficientPousseeTerresRepos { get; set; }

        private void Calcule()
        {
            // An empty φ makes k0 empty instead of leaving an older value in place.
            if (AngleFrottement.IsNullOrVoid()) { CoefficientPousseeTerresRepos.IsVoid = true; return; }
            // Jaky's formula with φ = 30° gives k0 = 1 − sin 30° = 0.5.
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
            // If φ fails the basic check, false is returned before Calcule runs, so k0 keeps
            // whatever value it had.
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

    /// <summary>
    /// Paramètres de lecture des tables de Kerisel et Absi pour ka ou kp
    /// </summary>
    public class AssistantKeriselAbsiCoefficient
    {
        public AssistantKeriselAbsiCoefficient()
        {
            AngleFrottement = new Data("φ", EnumDataType.Angle);
            RapportObliquite = new Data("δ/φ", EnumDataType.SansUnite2Decimales);
        }

        public Data AngleFrottement { get; set; }

        public Data RapportObliquite { get; set; }

        /// <summary>
        /// Valeurs par défaut de l'assistant automatique : φ et δ de la couche
        /// </summary>
        public void SetDefautValuesForAutomaticWizard(Data angleFrottement, Data obliquite)
        {
            AngleFrottement.CopyFrom(angleFrottement);
            // δ/φ is left empty when φ or δ is missing or φ is zero, which avoids dividing by
            // zero; otherwise φ = 30° and δ = 20° give 20/30 ≈ 0.67. φ itself is copied in every
            // case.
            RapportObliquite.IsVoid = angleFrottement.IsNullOrVoid() || obliquite.IsNullOrVoid() || angleFrottement.Value == 0;
            if (!RapportObliquite.IsVoid) RapportObliquite.Value = obliquite.Value / angleFrottement.Value;
        }

        public void CopyFrom(AssistantKeriselAbsiCoefficient source)
        {
            AngleFrottement.CopyFrom(source.AngleFrottement);
            RapportObliquite.CopyFrom(source.RapportObliquite);
        }
    }

    /// <summary>
    /// Assistant de Kerisel et Absi : ka et kp
    /// </summary>
    public class AssistantKeriselAbsi
    {
        public AssistantKeriselAbsi()
        {
            AssistantKa = new AssistantKeriselAbsiCoefficient();
            AssistantKp = new AssistantKeriselAbsiCoefficient();
        }

        public AssistantKeriselAbsiCoefficient AssistantKa { get; set; }

        public AssistantKeriselAbsiCoefficient AssistantKp { get; set; }
    }

    /// <summary>
    /// Assistant de ka / kp : Kerisel-Absi (tables) ou Coulomb
    /// </summary>
    public class AssistantKayKpy
    {
        /// <summary>
        /// Aucun selects no assistant, so Compute leaves that coefficient empty.
        /// </summary>
        public enum EnumAssistantKayKpy
        {
            Aucun,
            KeriselAbsi,
            Coulomb
        }

        public AssistantKayKpy()
        {
            AssistantKeriselAbsi = new AssistantKeriselAbsi();
            // Each Coulomb assistant is fixed to one case when it is built: active for ka and
            // passive for kp.
            AssistantCoulombKa = new AssistantCoulomb { TypePousseeButee = AssistantCoulomb.EnumAssistantCoulombType.Poussee };
            AssistantCoulombKp = new AssistantCoulomb { TypePousseeButee = AssistantCoulomb.EnumAssistantCoulombType.Butee };
            LastCalculatedKa = new Data("ka", EnumDataType.SansUnite2Decimales);
            LastCalculatedKp = new Data("kp", EnumDataType.SansUnite2Decimales);
        }

        public AssistantKeriselAbsi AssistantKeriselAbsi { get; set; }
        public AssistantCoulomb AssistantCoulombKa { get; set; }
        public AssistantCoulomb AssistantCoulombKp { get; set; }
        public EnumAssistantKayKpy SelectedAssistantKa { get; set; }
        public EnumAssistantKayKpy SelectedAssistantKp { get; set; }
        public Data LastCalculatedKa { get; set; }
        public Data LastCalculatedKp { get; set; }

        public Data KaNew(IKeriselAbsiReader reader)
        {
            // A new Data is assigned instead of the existing one being updated, so anything still
            // holding the previous LastCalculatedKa keeps the old value.
            LastCalculatedKa = Compute(AssistantCoulomb.EnumAssistantCoulombType.Poussee, SelectedAssistantKa, reader);
            return LastCalculatedKa;
        }

        public Data KpNew(IKeriselAbsiReader reader)
        {
            LastCalculatedKp = Compute(AssistantCoulomb.EnumAssistantCoulombType.Butee, SelectedAssistantKp, reader);
            return LastCalculatedKp;
        }

        private Data Compute(AssistantCoulomb.EnumAssistantCoulombType type, EnumAssistantKayKpy assistant, IKeriselAbsiReader reader)
        {
            bool poussee = type == AssistantCoulomb.EnumAssistantCoulombType.Poussee;
            // The result starts empty and stays so for Aucun, for Kerisel-Absi without a reader or
            // without both inputs, and when the table lookup returns null.
            Data result = new Data(poussee ? "ka" : "kp", EnumDataType.SansUnite2Decimales);
            if (assistant == EnumAssistantKayKpy.Coulomb)
            {
                // For Coulomb, the horizontal value of the matching assistant is copied into the
                // fresh result.
                result.CopyFrom((poussee ? AssistantCoulombKa : AssistantCoulombKp).ValeurHorizontale);
            }
            else if (assistant == EnumAssistantKayKpy.KeriselAbsi && reader != null)
            {
                AssistantKeriselAbsiCoefficient coef = poussee ? AssistantKeriselAbsi.AssistantKa : AssistantKeriselAbsi.AssistantKp;
                if (!coef.AngleFrottement.IsNullOrVoid() && !coef.RapportObliquite.IsNullOrVoid())
                {
                    // φ and δ/φ of the ka or kp set are passed unchanged, and a null reply from
                    // the reader leaves the result empty.
                    double? k = reader.GetCoefficient(type, coef.AngleFrottement.Value, coef.RapportObliquite.Value);
                    if (k.HasValue) result.Value = k.Value;
                }
            }
            return result;
        }

        public void CopyFrom(AssistantKayKpy source)
        {
            // The nested assistant objects are kept and filled from the source rather than
            // replaced.
            AssistantKeriselAbsi.AssistantKa.CopyFrom(source.AssistantKeriselAbsi.AssistantKa);
            AssistantKeriselAbsi.AssistantKp.CopyFrom(source.AssistantKeriselAbsi.AssistantKp);
            AssistantCoulombKa.CopyFrom(source.AssistantCoulombKa);
            AssistantCoulombKp.CopyFrom(source.AssistantCoulombKp);
            SelectedAssistantKa = source.SelectedAssistantKa;
            SelectedAssistantKp = source.SelectedAssistantKp;
            LastCalculatedKa.CopyFrom(source.LastCalculatedKa);
            LastCalculatedKp.CopyFrom(source.LastCalculatedKp);
        }

        public LineToPrintWizard GetLineToPrintWizard(AssistantCoulomb.EnumAssistantCoulombType type, EnumAssistantKayKpy assistant, string libelle, string nomSol, IKeriselAbsiReader reader)
        {
            bool poussee = type == AssistantCoulomb.EnumAssistantCoulombType.Poussee;
            // Only Coulomb has its own row layout; every other choice, Aucun included, prints a
            // Kerisel-Absi row whose value comes from Compute, and that value is therefore empty
            // for Aucun.
            if (assistant == EnumAssistantKayKpy.Coulomb)
            {
                LineToPrintWizardCoulomb line = (poussee ? AssistantCoulombKa : AssistantCoulombKp).GetLineToPrintWizard();
                line.Action = libelle;
                line.NomCouche = nomSol;
                return line;
            }
            AssistantKeriselAbsiCoefficient coef = poussee ? AssistantKeriselAbsi.AssistantKa : AssistantKeriselAbsi.AssistantKp;
            return new LineToPrintWizardSols
            {
                Action = libelle,
                NomCouche = nomSol,
                Coefficient = poussee ? "ka" : "kp",
                Phi = new Data(coef.AngleFrottement),
                DeltaSurPhi = new Data(coef.RapportObliquite),
                Valeur = Compute(type, assistant, reader)
            };
        }
    }

    /// <summary>
    /// Assistant de tirant : longueurs et raideur
    /// </summary>
    public class AssistantTirant
    {
        public AssistantTirant()
        {
            Raideur = new Data("K", EnumDataType.Raideur);
        }

        public Data Raideur { get; set; }

        public LineToPrintWizard GetLineToPrintWizard(int numeroAction)
        {
            // The label is "Tirant " followed by the action number, as in "Tirant 2".
            return new LineToPrintWizardAncrage { Action = "Tirant " + numeroAction, Valeur = new Data(Raideur) };
        }
    }

    /// <summary>
    /// Assistant de tirant 3D
    /// </summary>
    public class AssistantTirant3d : AssistantTirant
    {
    }

    /// <summary>
    /// Assistant de liaison entre les deux écrans : raideur
    /// </summary>
    public class AssistantAncrageLiaison : AssistantTirant
    {
    }

    /// <summary>
    /// Lecture des tables de Kerisel et Absi
    /// </summary>
    public interface IKeriselAbsiReader
    {
        /// <summary>
        /// ka ou kp pour φ (degrés) et δ/φ ; null hors des tables
        /// </summary>
        double? GetCoefficient(AssistantCoulomb.EnumAssistantCoulombType type, double phiDegrees, double deltaSurPhi);
    }
}

namespace QuaviFen.Assistants.Paroi
{
    using QuaviFen.ConvertibleData;
    using QuaviFen.Printing.LineToPrintWizards;

    /// <summary>
    /// Assistant de rideau de palplanches : EI du profil choisi
    /// </summary>
    public class AssistantParoiRideauPalplanche
    {
        public AssistantParoiRideauPalplanche()
        {
            EI = new Data("EI", EnumDataType.ProduitInertie);
        }

        public Data EI { get; set; }

        /// <summary>
        /// Les palplanches autorisent la modification de βd
        /// </summary>
        public bool IsModificationBetaDAllowed { get; set; } = true;

        public Data GetEIValueFromSelectedPile()
        {
            // Returns a new Data built from EI instead of the EI object itself.
            return new Data(EI);
        }
    }

    /// <summary>
    /// Sous-section d'écran issue de l'assistant de déviation
    /// </summary>
    public class SousSectionDeviation
    {
        public Data zt { get; set; } = new Data("zt", EnumDataType.DistanceCote);
        public Data zb { get; set; } = new Data("zb", EnumDataType.DistanceCote);
        public Data Rc { get; set; } = new Data("Rc", EnumDataType.RigiditeCylindrique);
        public Data R { get; set; } = new Data("R", EnumDataType.DistanceCote);
        public Data w { get; set; } = new Data("w", EnumDataType.PoidsSurfacique);
    }

    /// <summary>
    /// Assistant de paroi continue déviée : sous-sections saisies, rendues du haut vers le bas
    /// </summary>
    public class AssistantParoiContinue
    {
        public List<SousSectionDeviation> SousSections { get; set; } = new List<SousSectionDeviation>();

        public List<SousSectionDeviation> CalculSousSectionsDeviation(QuaviFen.DonneesInitiales.EnumTypeProjetCotesProfondeurs typeCotes)
        {
            // Elevations sort by descending zt and the other mode sorts by ascending zt: zt values
            // 10 and 5 come out as 10, 5 for elevations, and depths 2 and 6 come out as 2, 6. A
            // new list is returned, and SousSections keeps its own order.
            return typeCotes == QuaviFen.DonneesInitiales.EnumTypeProjetCotesProfondeurs.Cotes
                ? SousSections.OrderByDescending(s => s.zt.Value).ToList()
                : SousSections.OrderBy(s => s.zt.Value).ToList();
        }
    }

    /// <summary>
    /// Assistant de paroi : section choisie (palplanches, ...)
    /// </summary>
    public class AssistantParoi
    {
        public AssistantParoiRideauPalplanche AssistantParoiRideauPalplanche { get; set; }

        public AssistantParoiContinue AssistantParoiContinue { get; set; }

        public void CopyFrom(AssistantParoi source)
        {
            // A source without a sheet-pile assistant clears this one; AssistantParoiContinue is
            // not copied in either branch.
            if (source.AssistantParoiRideauPalplanche == null)
            {
                AssistantParoiRideauPalplanche = null;
                return;
            }
            // A fresh instance is created so the two assistants do not share the sheet-pile
            // object, and its EI and βd flag are then taken from the source.
            AssistantParoiRideauPalplanche = new AssistantParoiRideauPalplanche();
            AssistantParoiRideauPalplanche.EI.CopyFrom(source.AssistantParoiRideauPalplanche.EI);
            AssistantParoiRideauPalplanche.IsModificationBetaDAllowed = source.AssistantParoiRideauPalplanche.IsModificationBetaDAllowed;
        }

        public LineToPrintWizard GetLineToPrintWizard(string nodeName)
        {
            // With no sheet-pile assistant, the row's value is null.
            return new LineToPrintWizardEcran { Action = nodeName, Valeur = AssistantParoiRideauPalplanche?.GetEIValueFromSelectedPile() };
        }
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
