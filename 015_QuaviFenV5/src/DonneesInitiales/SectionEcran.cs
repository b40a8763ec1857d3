using System.Xml.Serialization;

namespace QuaviFen.DonneesInitiales
{
    using QuaviFen.Assistants.Paroi;
    using QuaviFen.ConvertibleData;
    using QuaviFen.Actions;

    /// <summary>
    /// Classe stockant les données d'une section d'écran.
    /// </summary>
    public class SectionEcran : Actions.ISectionEcran, ITransposable
    {
        #region Propriétés publiques

        /// <summary>
        /// Numéro de la section.
        /// </summary>
        public int Numero { get; set; }

        /// <summary>
        /// Côte de la section.
        /// </summary>
        public Data CoteSection { get; set; }

        /// <summary>
        /// Produit inertie de la section.
        /// </summary>
        public Data ProduitInertieSection { get; set; }

        /// <summary>
        /// Rigidité cylindrique de la section.
        /// </summary>
        public Data RigiditeCylindriqueSection { get; set; }

        /// <summary>
        /// Le rayon de la section en mètre.
        /// </summary>
        public Data RayonSection { get; set; }

        /// <summary>
        /// Poids surfacique de la section.
        /// </summary>
        public Data PoidsSurfaciqueSection { get; set; }

        /// <summary>
        /// Assistant
        /// </summary>
        public AssistantParoi AssistantParoi { get; set; }

        #endregion

        #region Constructeur

        public SectionEcran()
        {
            // A Numero of -1 marks a section not yet numbered. The Sections getter of the owning
            // screen gives numbers from 1.
            Numero = -1;
            this.AssistantParoi = new AssistantParoi();
            this.InitDataMembers();
            // Rc defaults to 0 and the radius to 1, so that a new section starts out neutral.
            RigiditeCylindriqueSection.Value = 0; //On en veut pas par défaut en paroi enterrée. ;-)
            RayonSection.Value = 1;
        }

        private void InitDataMembers()
        {
            this.CoteSection = CoteSection.GetInitializedData("z", EnumDataType.DistanceCote, false);
            this.ProduitInertieSection = ProduitInertieSection.GetInitializedData("EI", EnumDataType.ProduitInertie, true);
            this.RigiditeCylindriqueSection = RigiditeCylindriqueSection.GetInitializedData("Rc", EnumDataType.RigiditeCylindrique, false);
            this.PoidsSurfaciqueSection = PoidsSurfaciqueSection.GetInitializedData("W", EnumDataType.PoidsSurfacique, true);
            this.RayonSection = RayonSection.GetInitializedData("rS", EnumDataType.DistanceCote, false);
        }

        #endregion

        #region ITransposable methods

        /// <summary>
        /// Transposition de la côte la section vers une précision donnée.
        /// </summary>
        public void Transpose(double refValue)
        {
            CoteSection.Transpose(refValue);
        }

        #endregion

        #region Constructeur de copie

        public SectionEcran(SectionEcran sec)
        {
            this.Numero = sec.Numero;
            this.CoteSection = new Data(sec.CoteSection);
            this.ProduitInertieSection = new Data(sec.ProduitInertieSection);
            this.RigiditeCylindriqueSection = new Data(sec.RigiditeCylindriqueSection);
            this.PoidsSurfaciqueSection = new Data(sec.PoidsSurfaciqueSection);
            this.RayonSection = new Data(sec.RayonSection);
            // The assistant is copied into a new instance, so the copy does not share it with the
            // source.
            this.AssistantParoi = new AssistantParoi();
            this.AssistantParoi.CopyFrom(sec.AssistantParoi);
        }

        #endregion

        /// <summary>
        /// Fonction statique permettant de comparer deux sections entre-elles. Utile pour la fonction de tri.
        /// </summary>
        /// <param name="section1">Première section, pour comparaison</param>
        /// <param name="section2">Seconde section, pour comparaison</param>
        public static int CompareSectionsByCote(Project project, SectionEcran section1, SectionEcran section2)
        {
            if (section1 == null && section2 == null)
            {
                return 0;
            }
            else if (section1 == null || section2 == null)
            {
                // Null sections and sections with no level sort after valid ones.
                return section1 != null ? -1 : 1;
            }
            else
            {
                if (DataHelper.IsNullOrVoid(section1.CoteSection) && DataHelper.IsNullOrVoid(section2.CoteSection))
                {
                    return 0;
                }
                else if (DataHelper.IsNullOrVoid(section1.CoteSection) || DataHelper.IsNullOrVoid(section2.CoteSection))
                {
                    return !DataHelper.IsNullOrVoid(section1.CoteSection) ? -1 : 1;
                }
                else
                {
                    // This compares Data references, so equal levels in separate objects go to the
                    // project's comparison, which returns 0 when neither is below the other.
                    if (section1.CoteSection == section2.CoteSection)
                    {
                        return 0;
                    }
                    else if (project.Point1EstEnDessousDePoint2(section1.CoteSection, section2.CoteSection))
                    {
                        // A section lower down sorts later, so the list runs from top to bottom.
                        return 1;
                    }
                    else if (project.Point1EstEnDessousDePoint2(section2.CoteSection, section1.CoteSection))
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        }

        #region Check Methodes

        /// <summary>
        /// Check la validité des champs d'une section.
        /// </summary>
        /// <param name="project">Projet qui contient la section à vérifier.</param>
        public bool CheckIntegrity(Project project)
        {
            // The && stops at the first failure, so only the first invalid field of a section gets
            // its error or cleared input.
            return (CheckCoteSection(project) && CheckProduitInertie() && CheckRayon() && CheckPoidsSurfacique() && CheckRigiditeCylindrique());
        }

        /// <summary>
        /// Check la validité du champ rigidité cylindrique.
        /// </summary>
        public bool CheckRigiditeCylindrique()
        {
            bool finalResult = true;
            Data dataCoteRigidCyl = DataHelper.CheckDataFormat(this.RigiditeCylindriqueSection);
            if (!DataHelper.IsNullOrVoid(dataCoteRigidCyl))
            {
                this.RigiditeCylindriqueSection.CopyFrom(dataCoteRigidCyl);
            }
            else
            {
                this.RigiditeCylindriqueSection.InputString = string.Empty;
                finalResult = false;
            }
            return finalResult;
        }

        /// <summary>
        /// Check la validité du champ Rayon.
        /// </summary>
        public bool CheckRayon()
        {
            bool finalResult = true;
            Data dataRayon = DataHelper.CheckDataFormat(this.RayonSection);
            if (!DataHelper.IsNullOrVoid(dataRayon))
            {
                // The zero-to-one change is made on the parsed copy before it is copied back,
                // so RayonSection gets 1. Only negative values fail.
                if (dataRayon.Value == 0)
                    dataRayon.Value = 1;
                this.RayonSection.CopyFrom(dataRayon);

                if (dataRayon.Value < 0d)
                {
                    this.RayonSection.ErrorMessages.Add("DefinitionEcranForm.RayonInfZero");
                    finalResult = false;
                }
            }
            else
            {
                this.RayonSection.InputString = string.Empty;
                finalResult = false;
            }
            return finalResult;
        }

        /// <summary>
        /// Check la validité du champ W.
        /// </summary>
        public bool CheckPoidsSurfacique()
        {
            bool finalResult = true;
            Data dataPoidsSurface = DataHelper.CheckDataFormat(this.PoidsSurfaciqueSection);
            if (!DataHelper.IsNullOrVoid(dataPoidsSurface))
            {
                this.PoidsSurfaciqueSection.CopyFrom(dataPoidsSurface);
            }
            else
            {
                this.PoidsSurfaciqueSection.InputString = string.Empty;
                finalResult = false;
            }
            return finalResult;
        }

        /// <summary>
        /// Check la validité du champ produit inertie.
        /// </summary>
        public bool CheckProduitInertie()
        {
            bool finalResult = true;
            Data dataProduitInertie = DataHelper.CheckDataFormat(this.ProduitInertieSection);
            if (!DataHelper.IsNullOrVoid(dataProduitInertie))
            {
                this.ProduitInertieSection.CopyFrom(dataProduitInertie);

                // EI must be strictly positive, and 0 is rejected.
                if (dataProduitInertie.Value <= 0d)
                {
                    this.ProduitInertieSection.ErrorMessages.Add("DefinitionEcranForm.EiInfZero");
                    finalResult = false;
                }
            }
            else
            {
                this.ProduitInertieSection.InputString = string.Empty;
                finalResult = false;
            }
            return finalResult;
        }

        /// <summary>
        /// Check la validité du champ coteSection.
        /// </summary>
        /// <param name="project">Projet auquel est attaché l'objet que l'on souhaite vérifier</param>
        public bool CheckCoteSection(Project project)
        {
            bool finalResult = true;
            Data dataCote = DataHelper.CheckDataFormat(this.CoteSection);
            if (!DataHelper.IsNullOrVoid(dataCote))
            {
                this.CoteSection.CopyFrom(dataCote);
                string strResut = string.Empty;

                // The allowed range of the level is decided by the project, and its message goes
                // onto this field.
                if (!project.CheckNiveau(dataCote, out strResut))
                {
                    this.CoteSection.ErrorMessages.Add(strResut);
                    finalResult = false;
                }
            }
            else
            {
                this.CoteSection.InputString = string.Empty;
                finalResult = false;
            }
            return finalResult;
        }
        #endregion
    }
}
