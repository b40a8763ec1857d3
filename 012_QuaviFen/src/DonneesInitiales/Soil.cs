/*
 * Holds one soil layer's parameters, each stored as a Data object with a symbol and a unit type,
 * and keeps those values consistent as the layer is created, loaded, copied and checked. The
 * constructors build the Data members through InitDataMembers and then apply the simple-mode
 * defaults through DesactiveParametreAvances. Values come from constructor arguments, keyword
 * lines of the old file format, CopyFrom or AutomaticWizard. CheckIntegrity formats and validates
 * every member, writes the formatted values back and records error keys. It also turns
 * ParamAvances on when advanced values differ from the defaults, and drops any assistant whose
 * last result no longer matches the coefficient shown.
 */
using QuaviFen.Actions;
using QuaviFen.Assistants;
using QuaviFen.ConvertibleData;
using QuaviFen.DrawingSettings;
using QuaviFen.Helpers;
using QuaviFen.Localization;
using QuaviFen.Printing.LineToPrintWizards;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Xml.Serialization;

namespace QuaviFen.DonneesInitiales
{
    /// <summary>
    /// Couche de terrain
    /// </summary>
    [DefaultProperty("Nom")]
    public partial class Soil : ITransposable, ISoilAction
    {
        #region Constantes

        /// <summary>
        /// This default for pmax is restored by DesactiveParametreAvances and after every
        /// old-format line. CheckIntegrity also tests against this same value.
        /// </summary>
        public const double PRESSION_LIMITE_DEF_VALUE = 10000d;
        /// <summary>
        /// This default for ka,min is used in the same three places as the pmax default.
        /// </summary>
        public const double KA_MIN_DEF_VALUE = 0.1d;
        #endregion

        #region Champs

        #endregion Champs

        #region Propriétés

        #region Validation

        /// <summary>
        /// Not serialized. The parameterless constructor creates an empty list, and XmlSerializer
        /// also uses that constructor. CheckIntegrity clears the list and refills it on every call.
        /// </summary>
        [XmlIgnore]
        public ErrorMessages ErrorMessages { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has error.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if this instance has error; otherwise, <see langword="false"/>.
        /// </value>
        public bool HasError
        {
            // Reads straight through ErrorMessages, so it reflects only the last CheckIntegrity
            // run. Setting ErrorMessages to null makes this getter throw. CheckIntegrity uses this
            // flag on the other layers to leave layers with errors out of the duplicate-level
            // test.
            get { return ErrorMessages.HasError; }
        }
        #endregion Validation

        #region Généralités

        /// <summary>
        /// Every construction generates a new Guid, and CopyFrom does not copy it. A copied layer
        /// therefore keeps its own identity. GetSolInListSols and the duplicate-level test in
        /// CheckIntegrity identify a layer only by this value.
        /// </summary>
        public Guid Identifiant { get; set; }

        /// <summary>
        /// The parameterless constructor sets this to -1, and nothing else in this class changes
        /// it.
        /// </summary>
        public int Numero { get; set; }

        /// <summary>
        /// An empty name makes CheckIntegrity return false, but no error key is added for it. An
        /// old-format NOM line fills it with the line's concatenated parameters.
        /// </summary>
        public string Nom { get; set; }

        /// <summary>
        /// Kept out of XML. The color is stored through RgbCouleur as an OLE color integer. For
        /// example, pure red (255, 0, 0) is stored as 255, because ToOle puts red in the low byte.
        /// </summary>
        [XmlIgnore]
        public Color Couleur
        {
            get
            {
                return ColorTranslator.FromOle(RgbCouleur);
            }
            set
            {
                RgbCouleur = ColorTranslator.ToOle(value);
            }
        }

        /// <summary>
        /// This serialized integer is the only storage behind Couleur. A value of 0 at construction
        /// makes the constructor pick a default color.
        /// </summary>
        public int RgbCouleur { get; set; }


        /// <summary>
        /// Top level of the layer, with symbol zt. It is the only value that Transpose shifts. It
        /// is also the sort key of CompareSoilDataByNiveauToit and the value tested for duplicates
        /// against other layers in CheckIntegrity.
        /// </summary>
        public Data NiveauToitCouche { get; set; }
        public Data PoidsVolumiqueHumide { get; set; }
        public Data PoidsVolumiqueDejauge { get; set; }
        public Data AngleFrottement { get; set; }
        public Data Cohesion { get; set; }
        public Data IncrementCohesion { get; set; }
        public Data ObliquiteContraintePoussee { get; set; }
        /// <summary>
        /// Drained by default. CheckIntegrity forces Drained when the project has ELU checks turned
        /// off. Outside AMRetain, any other behavior makes CheckIntegrity pin φ to 0.01.
        /// AutomaticWizard derives k0, kd and kr only for Drained layers.
        /// </summary>
        public EnumSoilBehavior Behavior { get; set; }

        /// <summary>
        /// Read-only, so XmlSerializer does not write it. It is recomputed from Behavior on every
        /// read.
        /// </summary>
        public string LocalizedBehavior
        {
            get { return Behavior.LocalizedString(); }
        }

        public Data ObliquiteContrainteButee { get; set; }
        /// <summary>
        /// k0. In simple mode (ParamAvances false), DesactiveParametreAvances and CheckIntegrity
        /// keep kd and kr equal to this value.
        /// </summary>
        public Data CoefficientPousseeTerreRepos { get; set; }
        public Data CoefficientPousseeActiveHorizontale { get; set; }
        public Data CoefficientPousseePassiveHorizontale { get; set; }
        /// <summary>
        /// kd. If it differs from k0, CheckIntegrity switches the layer to advanced mode.
        /// </summary>
        public Data CoefficientDecompression { get; set; }

        public Data CoefficientRecompression { get; set; }
        public Data CoefficientPousseeAppliqueCohesion { get; set; }
        public Data CoefficientButeeAppliqueCohesion { get; set; }
        public Data CoefficientReactionHorizontal { get; set; }
        public Data IncrementCoefficientReactionHorizontalProf { get; set; }
        public Data CoefficientReactionVertical { get; set; }

        /// <summary>
        /// ka,min, pmax, kv,radier, pl and qb are the advanced values. DesactiveParametreAvances
        /// restores each of them to a fixed default. kq is not reset there and is not part of the
        /// advanced-mode test.
        /// </summary>
        public Data CoefficientPousseeMinimale { get; set; }
        public Data PressionLimite { get; set; }
        public Data PressionLimiteVerticale { get; set; }
        public Data RaideurPointe { get; set; }
        public Data ChargeLimitePointe { get; set; }

        #region Assistants
        /// <summary>
        /// A null assistant means no assistant result is kept for that coefficient. CheckIntegrity
        /// sets these to null once the coefficient no longer shows the assistant's value.
        /// </summary>
        public AssistantCoefficientPousseeTerresRepos AssistantCoefficientPousseeTerreRepos { get; set; }
        public AssistantKacKpc AssistantKacKpc { get; set; }
        public AssistantCoefficientReaction AssistantCoefficientReaction { get; set; }
        /// <summary>
        /// Unlike the other three assistants, this class only ever assigns this one a new instance.
        /// CheckIntegrity, GetAllLinesToPrintWizard and AutomaticWizard dereference it without a
        /// null check.
        /// </summary>
        public AssistantKayKpy AssistantKayKpy { get; set; }

        #endregion Assistants

        /// <summary>
        /// Stored under its own XML element name. CopyFrom copies it, and nothing else in this
        /// class sets it.
        /// </summary>
        [XmlElement("isModified")]
        public bool IsModified { get; set; }

        [XmlElement("isInRemblai")]
        public bool IsInRemblai { get; set; }

        /// <summary>
        /// Advanced-parameter mode. DesactiveParametreAvances clears it. CheckIntegrity sets it
        /// whenever an advanced value differs from the default, and never clears it.
        /// </summary>
        [XmlElement("paramAvances")]
        public bool ParamAvances { get; set; }

        /// <summary>
        /// True by default, and copied by CopyFrom. It is not validated here.
        /// </summary>
        public bool DecollementPiedInterdit { get; set; }


        /// <summary>
        /// Gets or sets the soil design values.
        /// </summary>
        /// <value>
        /// The soil design values.
        /// </value>
        public SoilDesignValues DesignValues { get; set; }
        #endregion Généralités

        #endregion Propriétés

        #region Constructeurs

        /// <summary>
        /// Returns an empty list when DesignValues is null; otherwise it returns the design values'
        /// own printable strings.
        /// </summary>
        public List<string> GetStringSubToPrint(bool inline)
        {
            if (DesignValues == null)
            {
                return new List<string>();
            }
            else
            {
                return DesignValues.GetStringToPrint(inline);
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Soil"/> class.
        /// </summary>
        public Soil()
        {
            this.Identifiant = Guid.NewGuid();

            this.Numero = -1;
            this.Nom = string.Empty;


            this.ErrorMessages = new ErrorMessages();

            this.Behavior = EnumSoilBehavior.Drained;
            this.DecollementPiedInterdit = true;
            // On a fresh instance RgbCouleur is still 0 at this point. A color index from 1 to 12
            // is therefore drawn at random, since Next's upper bound is exclusive.
            if (this.RgbCouleur == 0)
            {
                int indexSoilColor = (new Random()).Next(1, 13);
                this.RgbCouleur = ColorTranslator.ToOle(Configuration.DefaultSoilColor(indexSoilColor));
            }
            // Must run before DesactiveParametreAvances, which writes .Value on the Data members
            // that this call sets up.
            InitDataMembers();

            this.AssistantCoefficientPousseeTerreRepos = null;
            this.AssistantKacKpc = null;
            this.AssistantCoefficientReaction = null;
            // Always created, because later code reads its selections without a null check. The
            // other three assistants start empty.
            this.AssistantKayKpy = new AssistantKayKpy();
            // Leaves a new layer in simple mode: kd = kr = k0 when k0 is set, zero increments, and
            // the default ka,min, pmax, kv,radier, pl and qb.
            DesactiveParametreAvances();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Soil"/> class.
        /// </summary>
        /// <param name="indexSoilColor">Index of the color.</param>
        public Soil(int indexSoilColor)
            : this()
        {
            // Runs after the parameterless constructor, so the chosen index replaces the random
            // color.
            this.RgbCouleur = ColorTranslator.ToOle(Configuration.DefaultSoilColor(indexSoilColor));
        }



        /// <summary>
        /// Passes every Data member through DataHelper.GetInitializedData with its display symbol,
        /// its unit type and a flag. CheckIntegrity calls this method again before reading any
        /// member, so members are set up the same way both at construction and at validation.
        /// </summary>
        private void InitDataMembers()
        {
            this.NiveauToitCouche = DataHelper.GetInitializedData(this.NiveauToitCouche, "zt", EnumDataType.DistanceCote, false);
            this.PoidsVolumiqueHumide = DataHelper.GetInitializedData(this.PoidsVolumiqueHumide, "γ", EnumDataType.PoidsVolumique, false);
            this.PoidsVolumiqueDejauge = DataHelper.GetInitializedData(this.PoidsVolumiqueDejauge, "γd", EnumDataType.PoidsVolumique, false);
            this.AngleFrottement = DataHelper.GetInitializedData(this.AngleFrottement, "φ", EnumDataType.Angle, false);
            this.Cohesion = DataHelper.GetInitializedData(this.Cohesion, "c", EnumDataType.Cohesion, false);
            this.IncrementCohesion = DataHelper.GetInitializedData(this.IncrementCohesion, "dc", EnumDataType.IncrementCohesion, false);
            this.ObliquiteContrainteButee = DataHelper.GetInitializedData(this.ObliquiteContrainteButee, "δp/φ", EnumDataType.SansUnite, false);
            this.ObliquiteContraintePoussee = DataHelper.GetInitializedData(this.ObliquiteContraintePoussee, "δa/φ", EnumDataType.SansUnite, false);
            this.CoefficientPousseeTerreRepos = DataHelper.GetInitializedData(this.CoefficientPousseeTerreRepos, "k0", EnumDataType.SansUnite, false);
            this.CoefficientDecompression = DataHelper.GetInitializedData(this.CoefficientDecompression, "kd", EnumDataType.SansUnite, false);
            this.CoefficientRecompression = DataHelper.GetInitializedData(this.CoefficientRecompression, "kr", EnumDataType.SansUnite, false);
            this.CoefficientPousseeActiveHorizontale = DataHelper.GetInitializedData(this.CoefficientPousseeActiveHorizontale, "kaγ", EnumDataType.SansUnite, false);
            this.CoefficientPousseePassiveHorizontale = DataHelper.GetInitializedData(this.CoefficientPousseePassiveHorizontale, "kpγ", EnumDataType.SansUnite, false);
            this.CoefficientPousseeAppliqueCohesion = DataHelper.GetInitializedData(this.CoefficientPousseeAppliqueCohesion, "kac", EnumDataType.SansUnite, false);
            this.CoefficientButeeAppliqueCohesion = DataHelper.GetInitializedData(this.CoefficientButeeAppliqueCohesion, "kpc", EnumDataType.SansUnite, false);
            this.CoefficientReactionHorizontal = DataHelper.GetInitializedData(this.CoefficientReactionHorizontal, "kh", EnumDataType.CoefficientReaction, true);
            this.IncrementCoefficientReactionHorizontalProf = DataHelper.GetInitializedData(this.IncrementCoefficientReactionHorizontalProf, "dkh", EnumDataType.IncrementCoefficientReaction, true);
            this.CoefficientPousseeMinimale = DataHelper.GetInitializedData(this.CoefficientPousseeMinimale, "ka,min", EnumDataType.SansUnite, false);
            this.PressionLimite = DataHelper.GetInitializedData(this.PressionLimite, "pmax", EnumDataType.Pression, true);
            this.CoefficientReactionVertical = DataHelper.GetInitializedData(this.CoefficientReactionVertical, "kv,radier", EnumDataType.CoefficientReaction, true);
            // When kv,radier comes back void, it takes 0. That is the same value
            // DesactiveParametreAvances writes, so the advanced-mode test stays false.
            if (this.CoefficientReactionVertical.IsNullOrVoid())
            {
                this.CoefficientReactionVertical.Value = 0;
            }
            this.PressionLimiteVerticale = DataHelper.GetInitializedData(this.PressionLimiteVerticale, "pl", EnumDataType.Pression, false);
            if (this.PressionLimiteVerticale.IsNullOrVoid())
            {
                // When pl is void, it takes the same literal that DesactiveParametreAvances and
                // the advanced-mode test use.
                this.PressionLimiteVerticale.Value = 10000000000.00;
            }
            this.RaideurPointe = DataHelper.GetInitializedData(this.RaideurPointe, "kq", EnumDataType.Raideur, true);
            if (this.RaideurPointe.IsNullOrVoid())
            {
                // When kq is void, it takes 1000000. No other method here resets kq to a default.
                this.RaideurPointe.Value = 1000000;
            }
            // When qb is void, it takes the same literal as pl, matching DesactiveParametreAvances
            // and the advanced-mode test.
            this.ChargeLimitePointe = DataHelper.GetInitializedData(this.ChargeLimitePointe, "qb", EnumDataType.PoidsSurfacique, false);
            if (this.ChargeLimitePointe.IsNullOrVoid())
            {
                this.ChargeLimitePointe.Value = 10000000000.00;
            }
        }
        /// <summary>
        /// Only the top level moves by refValue. Every other parameter describes the soil itself
        /// and is left unchanged.
        /// </summary>
        public void Transpose(double refValue)
        {
            // haut de la couche
            this.NiveauToitCouche.Transpose(refValue);            // droite verticale (z)
        }

        /// <summary>
        /// Fills this layer from a single old-format line, so a layer is built by calling this once
        /// per line. Each keyword sets its own subset of values by 1-based parameter index, and
        /// COUCHE never reads index 6. ParamAvances is not touched here. For example, a COEFF line
        /// giving k0 = 0.5 and kd = 0.4 leaves kd ≠ k0, and the next CheckIntegrity switches the
        /// layer to advanced mode.
        /// </summary>
        public void InitFromOldFileDataLine(IDataLineDescriptor oLine)
        {
            switch (oLine.MotCle)
            {
                case ("COUCHE"):
                    this.NiveauToitCouche.Value = oLine.ParametreValueConverted(1, EnumDataType.DistanceCote);
                    this.AngleFrottement.Value = oLine.ParametreValueConverted(2, EnumDataType.Angle);
                    this.Cohesion.Value = oLine.ParametreValueConverted(3, EnumDataType.Cohesion);
                    this.PoidsVolumiqueDejauge.Value = oLine.ParametreValueConverted(4, EnumDataType.PoidsVolumique);
                    this.PoidsVolumiqueHumide.Value = oLine.ParametreValueConverted(5, EnumDataType.PoidsVolumique);
                    this.CoefficientReactionHorizontal.Value = oLine.ParametreValueConverted(7, EnumDataType.CoefficientReaction);
                    this.IncrementCoefficientReactionHorizontalProf.Value = oLine.ParametreValueConverted(8, EnumDataType.IncrementCoefficientReaction);
                    this.ObliquiteContraintePoussee.Value = oLine.ParametreValueConverted(9, EnumDataType.SansUnite);
                    this.ObliquiteContrainteButee.Value = oLine.ParametreValueConverted(10, EnumDataType.SansUnite);
                    break;

                case ("COEFF"):
                    this.CoefficientPousseeActiveHorizontale.Value = oLine.ParametreValueConverted(1, EnumDataType.SansUnite);
                    this.CoefficientPousseePassiveHorizontale.Value = oLine.ParametreValueConverted(2, EnumDataType.SansUnite);
                    this.CoefficientPousseeAppliqueCohesion.Value = oLine.ParametreValueConverted(3, EnumDataType.SansUnite);
                    this.CoefficientButeeAppliqueCohesion.Value = oLine.ParametreValueConverted(4, EnumDataType.SansUnite);
                    this.CoefficientPousseeTerreRepos.Value = oLine.ParametreValueConverted(5, EnumDataType.SansUnite);
                    this.CoefficientDecompression.Value = oLine.ParametreValueConverted(6, EnumDataType.SansUnite);
                    this.CoefficientRecompression.Value = oLine.ParametreValueConverted(7, EnumDataType.SansUnite);
                    break;

                case ("VARIATION"):
                    this.IncrementCohesion.Value = oLine.ParametreValueConverted(1, EnumDataType.IncrementCohesion);
                    break;

                case ("NOM"):
                    // The whole parameter list is joined into the name, so a name that spans
                    // several parameters is kept.
                    this.Nom = oLine.ParametresConcat();
                    break;

                default:
                    // Unknown keywords change no value, but the two defaults below are still
                    // written.
                    break;
            }
            this.PressionLimite.Value = PRESSION_LIMITE_DEF_VALUE;
            this.CoefficientPousseeMinimale.Value = KA_MIN_DEF_VALUE;
        }

        /// <summary>
        /// The arguments are written after the parameterless constructor has applied the
        /// simple-mode defaults. ParamAvances therefore stays false here even when kd or kr differ
        /// from k0; the next CheckIntegrity reports them. kv,radier, pl, kq and qb keep their
        /// defaults. The argument order (y before yd, dpphi before daphi, kamin before pmax) must
        /// match what callers pass.
        /// </summary>
        public Soil(double zt, double y, double yd, double phi, double c, double dc, double dpphi, double daphi, double k0, double kd, double kr, double kay, double kpy, double kac, double kpc, double kh, double dkh, double kamin, double pmax)
            : this()
        {
            this.NiveauToitCouche.Value = zt;
            this.PoidsVolumiqueHumide.Value = y;
            this.PoidsVolumiqueDejauge.Value = yd;
            this.AngleFrottement.Value = phi;
            this.Cohesion.Value = c;
            this.IncrementCohesion.Value = dc;
            this.ObliquiteContrainteButee.Value = dpphi;
            this.ObliquiteContraintePoussee.Value = daphi;
            this.CoefficientPousseeTerreRepos.Value = k0;
            this.CoefficientDecompression.Value = kd;
            this.CoefficientRecompression.Value = kr;
            this.CoefficientPousseeActiveHorizontale.Value = kay;
            this.CoefficientPousseePassiveHorizontale.Value = kpy;
            this.CoefficientPousseeAppliqueCohesion.Value = kac;
            this.CoefficientButeeAppliqueCohesion.Value = kpc;
            this.CoefficientReactionHorizontal.Value = kh;
            this.IncrementCoefficientReactionHorizontalProf.Value = dkh;
            this.PressionLimite.Value = pmax;
            this.CoefficientPousseeMinimale.Value = kamin;
        }


        /// <summary>
        /// Copies values through each member's own CopyFrom, so this layer keeps its own Data
        /// objects, Identifiant, Numero and DesignValues. With copieNiveau false the top level
        /// stays as it is. With copieCoefficients false only γ, γd, the name, the color and the
        /// flags are taken from the source. The assistants are still copied in both cases.
        /// </summary>
        public void CopyFrom(Soil source, bool copieNiveau = true, bool copieCoefficients = true)
        {
            this.Nom = source.Nom;
            // Copies through Couleur, which writes RgbCouleur. The stored OLE integer therefore
            // matches the source's.
            this.Couleur = source.Couleur;
            this.IsInRemblai = source.IsInRemblai;
            this.IsModified = source.IsModified;
            this.ParamAvances = source.ParamAvances;
            this.DecollementPiedInterdit = source.DecollementPiedInterdit;
            this.Behavior = source.Behavior;
            if (copieNiveau)
            {
                this.NiveauToitCouche.CopyFrom(source.NiveauToitCouche);
            }
            this.PoidsVolumiqueHumide.CopyFrom(source.PoidsVolumiqueHumide);
            this.PoidsVolumiqueDejauge.CopyFrom(source.PoidsVolumiqueDejauge);
            if (copieCoefficients)
            {
                this.AngleFrottement.CopyFrom(source.AngleFrottement);
                this.Cohesion.CopyFrom(source.Cohesion);
                this.IncrementCohesion.CopyFrom(source.IncrementCohesion);
                this.ObliquiteContrainteButee.CopyFrom(source.ObliquiteContrainteButee);
                this.ObliquiteContraintePoussee.CopyFrom(source.ObliquiteContraintePoussee);
                this.CoefficientPousseeTerreRepos.CopyFrom(source.CoefficientPousseeTerreRepos);
                this.CoefficientDecompression.CopyFrom(source.CoefficientDecompression);
                this.CoefficientRecompression.CopyFrom(source.CoefficientRecompression);
                this.CoefficientPousseeActiveHorizontale.CopyFrom(source.CoefficientPousseeActiveHorizontale);
                this.CoefficientPousseePassiveHorizontale.CopyFrom(source.CoefficientPousseePassiveHorizontale);
                this.CoefficientPousseeAppliqueCohesion.CopyFrom(source.CoefficientPousseeAppliqueCohesion);
                this.CoefficientButeeAppliqueCohesion.CopyFrom(source.CoefficientButeeAppliqueCohesion);
                this.CoefficientReactionHorizontal.CopyFrom(source.CoefficientReactionHorizontal);
                this.IncrementCoefficientReactionHorizontalProf.CopyFrom(source.IncrementCoefficientReactionHorizontalProf);
                this.PressionLimite.CopyFrom(source.PressionLimite);
                this.CoefficientPousseeMinimale.CopyFrom(source.CoefficientPousseeMinimale);
                this.CoefficientReactionVertical.CopyFrom(source.CoefficientReactionVertical);
                this.PressionLimiteVerticale.CopyFrom(source.PressionLimiteVerticale);
                this.RaideurPointe.CopyFrom(source.RaideurPointe);
                this.ChargeLimitePointe.CopyFrom(source.ChargeLimitePointe);
            }
            // Each non-null source assistant is copied into a new instance, so the two layers
            // never share an assistant object. A null source assistant clears this layer's one.
            if (source.AssistantCoefficientPousseeTerreRepos != null)
            {
                this.AssistantCoefficientPousseeTerreRepos = new AssistantCoefficientPousseeTerresRepos();
                this.AssistantCoefficientPousseeTerreRepos.CopyFrom(source.AssistantCoefficientPousseeTerreRepos);
            }
            else
            {
                this.AssistantCoefficientPousseeTerreRepos = null;
            }

            if (source.AssistantKacKpc != null)
            {
                this.AssistantKacKpc = new AssistantKacKpc();
                this.AssistantKacKpc.CopyFrom(source.AssistantKacKpc);
            }
            else
            {
                this.AssistantKacKpc = null;
            }

            if (source.AssistantCoefficientReaction != null)
            {
                this.AssistantCoefficientReaction = new AssistantCoefficientReaction();
                this.AssistantCoefficientReaction.CopyFrom(source.AssistantCoefficientReaction);
            }
            else
            {
                this.AssistantCoefficientReaction = null;
            }

            // When the source has no Ka/Kp assistant, this layer keeps its own instance. This
            // holds the rule that this assistant is never null.
            if (source.AssistantKayKpy != null)
            {
                this.AssistantKayKpy = new AssistantKayKpy();
                this.AssistantKayKpy.CopyFrom(source.AssistantKayKpy);
            }
        }

        /// <summary>
        /// Returns the layer to simple mode. When k0 is void, kd and kr keep their current values,
        /// and kq is not changed. The values written here are the ones that the advanced-mode test
        /// in CheckIntegrity compares against.
        /// </summary>
        public void DesactiveParametreAvances()
        {
            ParamAvances = false;
            if (!DataHelper.IsNullOrVoid(CoefficientPousseeTerreRepos))
            {
                CoefficientDecompression.Value = CoefficientPousseeTerreRepos.Value;
                CoefficientRecompression.Value = CoefficientPousseeTerreRepos.Value;
            }
            IncrementCohesion.Value = 0;
            IncrementCoefficientReactionHorizontalProf.Value = 0;
            CoefficientPousseeMinimale.Value = KA_MIN_DEF_VALUE;
            PressionLimite.Value = PRESSION_LIMITE_DEF_VALUE;
            CoefficientReactionVertical.Value = 0;
            PressionLimiteVerticale.Value = 10000000000.00;
            ChargeLimitePointe.Value = 10000000000.00;
        }
        #endregion Constructeurs

        #region Méthodes publiques

        /// <summary>
        /// Validates every member and keeps going after a failure, so all error keys are collected
        /// in one pass; the return value is false if any check failed. project must not be null.
        /// couchesSol is needed only for the duplicate-level test, and checkNiveau false skips the
        /// level entirely. Each formatted result is written back into its member only when it is
        /// neither null nor void.
        /// </summary>
        public bool CheckIntegrity(Project project, List<Soil> couchesSol = null, bool checkNiveau = true)
        {

            // Makes sure every Data member is set up before it is formatted and read below.
            InitDataMembers();

            ErrorMessages.Clear();
            bool integrity = true;
            // With ELU checks off, only drained behavior is allowed. That leads into the branch
            // below where φ is required.
            if (!project.ProjectOptions.EffectuerVerificationsELU)
            {
                this.Behavior = EnumSoilBehavior.Drained;
            }

            Data phiData = DataHelper.CheckDataFormat(AngleFrottement, ErrorMessages);
            // In AMRetain or for drained layers, φ must format correctly and is written back.
            // Otherwise φ is pinned to 0.01, and the coefficients that depend on it are cleared
            // only while φ differs from 0.01. For example, a non-drained layer with φ = 30 loses
            // k0, ka, kp, kd and kr on its first check. A k0 entered afterwards survives the later
            // checks, because φ is already 0.01.
            if (Configuration.ProgramName == Configuration.EnumProgram.AMRetain || this.Behavior == EnumSoilBehavior.Drained)
            {
                if (!DataHelper.IsNullOrVoid(phiData))
                {
                    AngleFrottement.CopyFrom(phiData);
                }
                else
                {
                    integrity = false;
                }
            }
            else if (AngleFrottement.Value != 0.01)
            {
                ResetCoefficientsFromPhi();
                AngleFrottement.Value = 0.01;
                // Clears any format error left on φ, since the user's value has just been
                // replaced.
                AngleFrottement.ErrorMessages.Clear();
            }

            // Only the formatted copies are made here. The members keep their raw values until the
            // copy-back section, so the comparisons just below read the unformatted values.
            Data cData = DataHelper.CheckDataFormat(Cohesion, ErrorMessages);

            Data daphiData = DataHelper.CheckDataFormat(ObliquiteContraintePoussee, ErrorMessages);

            Data dpphiData = DataHelper.CheckDataFormat(ObliquiteContrainteButee, ErrorMessages);

            Data dcData = DataHelper.CheckDataFormat(IncrementCohesion, ErrorMessages);

            Data dkhData = DataHelper.CheckDataFormat(IncrementCoefficientReactionHorizontalProf, ErrorMessages);

            Data yData = DataHelper.CheckDataFormat(PoidsVolumiqueHumide, ErrorMessages);

            Data ydData = DataHelper.CheckDataFormat(PoidsVolumiqueDejauge, ErrorMessages);

            Data kacData = DataHelper.CheckDataFormat(CoefficientPousseeAppliqueCohesion, ErrorMessages);

            Data kayData = DataHelper.CheckDataFormat(CoefficientPousseeActiveHorizontale, ErrorMessages);

            Data kdData = DataHelper.CheckDataFormat(CoefficientDecompression, ErrorMessages);

            Data khData = DataHelper.CheckDataFormat(CoefficientReactionHorizontal, ErrorMessages);

            Data k0Data = DataHelper.CheckDataFormat(CoefficientPousseeTerreRepos, ErrorMessages);

            Data kpcData = DataHelper.CheckDataFormat(CoefficientButeeAppliqueCohesion, ErrorMessages);

            Data kpyData = DataHelper.CheckDataFormat(CoefficientPousseePassiveHorizontale, ErrorMessages);

            Data krData = DataHelper.CheckDataFormat(CoefficientRecompression, ErrorMessages);

            Data kaminData = DataHelper.CheckDataFormat(CoefficientPousseeMinimale, ErrorMessages);

            Data pmaxData = DataHelper.CheckDataFormat(PressionLimite, ErrorMessages);

            Data khvData = DataHelper.CheckDataFormat(CoefficientReactionVertical, ErrorMessages);

            Data plData = DataHelper.CheckDataFormat(PressionLimiteVerticale, ErrorMessages);

            Data kqData = DataHelper.CheckDataFormat(RaideurPointe, ErrorMessages);

            Data qbData = DataHelper.CheckDataFormat(ChargeLimitePointe, ErrorMessages);

            // Uses exact double equality on the current members. In simple mode, when kd and kr
            // both equal k0, all three take the formatted k0. The formatted kd and kr are aligned
            // too, so the later copy-back cannot bring back a value that differs from k0 and
            // wrongly switch on advanced mode.
            bool memeCoeffPoussee = CoefficientDecompression.Value == CoefficientPousseeTerreRepos.Value && CoefficientRecompression.Value == CoefficientPousseeTerreRepos.Value;
            if (!ParamAvances & memeCoeffPoussee)
            {
                if (!DataHelper.IsNullOrVoid(k0Data))
                {
                    CoefficientPousseeTerreRepos.Value = k0Data.Value;
                    CoefficientDecompression.Value = k0Data.Value;
                    CoefficientRecompression.Value = k0Data.Value;

                    if (!DataHelper.IsNullOrVoid(kdData))
                    {
                        kdData.Value = k0Data.Value;
                    }
                    if (!DataHelper.IsNullOrVoid(krData))
                    {
                        krData.Value = k0Data.Value;
                    }
                }
            }

            if (!ParamAvances)
            {
                // Advanced mode switches itself on as soon as any advanced field differs from the
                // values that DesactiveParametreAvances writes. The 1e10 and 0 literals must stay
                // equal to the defaults it writes.
                // Otherwise a layer freshly reset to defaults would be reported as advanced.
                ParamAvances = IncrementCohesion.Value != 0 ||
                               IncrementCoefficientReactionHorizontalProf.Value != 0 ||
                               CoefficientRecompression.Value != CoefficientPousseeTerreRepos.Value ||
                               CoefficientDecompression.Value != CoefficientPousseeTerreRepos.Value ||
                               PressionLimite.Value != PRESSION_LIMITE_DEF_VALUE ||
                               CoefficientPousseeMinimale.Value != KA_MIN_DEF_VALUE ||
                               PressionLimiteVerticale.Value != 10000000000.00 ||
                               ChargeLimitePointe.Value != 10000000000.00 ||
                               CoefficientReactionVertical.Value != 0;
            }


            // Fails the check without adding an error key.
            if (String.IsNullOrEmpty(this.Nom))
            {
                integrity = false;
            }
            if (checkNiveau)
            {
                // The level must format correctly and is written back before it is compared with
                // other layers and checked against the project.
                Data zTData = DataHelper.CheckDataFormat(NiveauToitCouche, ErrorMessages);
                if (!DataHelper.IsNullOrVoid(zTData))
                {
                    this.NiveauToitCouche.CopyFrom(zTData);
                    // vérif des sols de même niveau (seulement sur le même typeCoupe)
                    if (couchesSol != null)
                    {
                        bool isSameNiveauOnSameTypeCoupe = false;
                        // Flags a duplicate level when another layer without errors, with a
                        // different Identifiant and a non-void level, has exactly the same value.
                        // Only one error key is added, however many layers match, and it goes only
                        // to the level field's messages.
                        foreach (Soil soul in couchesSol)
                        {
                            if (!soul.HasError && soul.Identifiant != this.Identifiant && !soul.NiveauToitCouche.IsVoid && soul.NiveauToitCouche.Value == zTData.Value)
                            {
                                isSameNiveauOnSameTypeCoupe = true;
                                integrity = false;
                            }
                        }
                        if (isSameNiveauOnSameTypeCoupe)
                        {
                            this.NiveauToitCouche.ErrorMessages.Add("DefinitionCouchesSolForm.NiveauToitIdentique");
                        }
                    }

                    string _error;
                    // The project decides whether the level is acceptable. Its error key is added
                    // to both the field and the layer.
                    if (!project.CheckNiveau(zTData, out _error))
                    {
                        this.NiveauToitCouche.ErrorMessages.Add(_error);
                        this.ErrorMessages.Add(_error);
                        integrity = false;
                    }
                }
                else
                {
                    integrity = false;
                }
            }

            // From here each required member is written back when valid. A null or void result
            // fails the check. The members with range checks also add an error key to the field
            // and to the layer.
            if (!DataHelper.IsNullOrVoid(cData))
            {
                this.Cohesion.CopyFrom(cData);
            }
            else
            {
                integrity = false;
            }
            if (!DataHelper.IsNullOrVoid(dcData))
            {
                this.IncrementCohesion.CopyFrom(dcData);
            }
            else
            {
                integrity = false;
            }
            if (!DataHelper.IsNullOrVoid(dkhData))
            {
                this.IncrementCoefficientReactionHorizontalProf.CopyFrom(dkhData);
            }
            else
            {
                integrity = false;
            }
            if (!DataHelper.IsNullOrVoid(yData))
            {
                this.PoidsVolumiqueHumide.CopyFrom(yData);
                // γ must be strictly positive: 0 fails, while any positive value passes.
                if (yData.Value <= 0)
                {
                    this.PoidsVolumiqueHumide.ErrorMessages.Add("DefinitionCouchesSolForm.GammaInfZero");
                    this.ErrorMessages.Add("DefinitionCouchesSolForm.GammaInfZero");
                    integrity = false;
                }
            }
            else
            {
                integrity = false;
            }

            if (!DataHelper.IsNullOrVoid(ydData))
            {
                this.PoidsVolumiqueDejauge.CopyFrom(ydData);
            }
            else
            {
                integrity = false;
            }

            if (!DataHelper.IsNullOrVoid(kacData))
            {
                this.CoefficientPousseeAppliqueCohesion.CopyFrom(kacData);
            }
            else
            {
                integrity = false;
            }

            if (!DataHelper.IsNullOrVoid(kayData))
            {
                this.CoefficientPousseeActiveHorizontale.CopyFrom(kayData);
            }
            else
            {
                integrity = false;
            }

            if (!DataHelper.IsNullOrVoid(kaminData))
            {
                this.CoefficientPousseeMinimale.CopyFrom(kaminData);
            }
            else
            {
                integrity = false;
            }

            if (!DataHelper.IsNullOrVoid(kdData))
            {
                this.CoefficientDecompression.CopyFrom(kdData);
            }
            else
            {
                integrity = false;
            }

            if (!DataHelper.IsNullOrVoid(khData))
            {
                this.CoefficientReactionHorizontal.CopyFrom(khData);
            }
            else
            {
                integrity = false;
            }

            if (!DataHelper.IsNullOrVoid(k0Data))
            {
                this.CoefficientPousseeTerreRepos.CopyFrom(k0Data);
            }
            else
            {
                integrity = false;
            }

            if (!DataHelper.IsNullOrVoid(kpcData))
            {
                this.CoefficientButeeAppliqueCohesion.CopyFrom(kpcData);
            }
            else
            {
                integrity = false;
            }

            if (!DataHelper.IsNullOrVoid(kpyData))
            {
                this.CoefficientPousseePassiveHorizontale.CopyFrom(kpyData);
            }
            else
            {
                integrity = false;
            }

            if (!DataHelper.IsNullOrVoid(krData))
            {
                this.CoefficientRecompression.CopyFrom(krData);
            }
            else
            {
                integrity = false;
            }

            if (!DataHelper.IsNullOrVoid(pmaxData))
            {
                this.PressionLimite.CopyFrom(pmaxData);
            }
            else
            {
                integrity = false;
            }

            if (!DataHelper.IsNullOrVoid(daphiData))
            {
                this.ObliquiteContraintePoussee.CopyFrom(daphiData);
                // δa/φ must lie in [-1, 1] inclusive. For example, -1 and 1 pass, and 1.2 fails.
                if (daphiData.Value < -1 || daphiData.Value > 1)
                {
                    this.ObliquiteContraintePoussee.ErrorMessages.Add("DefinitionCouchesSolForm.DeltaAPhiHorsLimite");
                    this.ErrorMessages.Add("DefinitionCouchesSolForm.DeltaAPhiHorsLimite");
                    integrity = false;
                }
            }
            else
            {
                integrity = false;
            }

            if (!DataHelper.IsNullOrVoid(dpphiData))
            {
                this.ObliquiteContrainteButee.CopyFrom(dpphiData);
                // The δp/φ ratio uses the same inclusive range [-1, 1] as δa/φ.
                if (dpphiData.Value < -1 || dpphiData.Value > 1)
                {
                    this.ObliquiteContrainteButee.ErrorMessages.Add("DefinitionCouchesSolForm.DeltaPPhiHorsLimite");
                    this.ErrorMessages.Add("DefinitionCouchesSolForm.DeltaPPhiHorsLimite");
                    integrity = false;
                }
            }
            else
            {
                integrity = false;
            }

            // kv,radier, pl, kq and qb are optional here. A void result keeps the current value
            // and does not fail the check.
            if (!khvData.IsNullOrVoid())
            {
                this.CoefficientReactionVertical.CopyFrom(khvData);
            }
            if (!plData.IsNullOrVoid())
            {
                this.PressionLimiteVerticale.CopyFrom(plData);
            }
            if (!kqData.IsNullOrVoid())
            {
                this.RaideurPointe.CopyFrom(kqData);
            }
            if (!qbData.IsNullOrVoid())
            {
                this.ChargeLimitePointe.CopyFrom(qbData);
            }

            // The assistant is kept only if the displayed kac still equals its Kac. A null
            // assistant yields null on the right side, so the test is true and the assignment
            // changes nothing. Both kac and kpc must match for the assistant to survive.
            if (this.CoefficientPousseeAppliqueCohesion.DisplayValue != this.AssistantKacKpc?.Kac?.DisplayValue)
            {
                this.AssistantKacKpc = null;
            }

            if (this.CoefficientButeeAppliqueCohesion.DisplayValue != this.AssistantKacKpc?.Kpc?.DisplayValue)
            {
                this.AssistantKacKpc = null;
            }

            // Only the selection is reset to Aucun; the instance itself is kept.
            // GetAllLinesToPrintWizard then stops printing the Ka line. Ka and Kp are tested
            // separately.
            if (this.CoefficientPousseeActiveHorizontale.DisplayValue != this.AssistantKayKpy?.LastCalculatedKa?.DisplayValue)
            {
                this.AssistantKayKpy.SelectedAssistantKa = AssistantKayKpy.EnumAssistantKayKpy.Aucun;
            }

            if (this.CoefficientPousseePassiveHorizontale.DisplayValue != this.AssistantKayKpy?.LastCalculatedKp?.DisplayValue)
            {
                this.AssistantKayKpy.SelectedAssistantKp = AssistantKayKpy.EnumAssistantKayKpy.Aucun;
            }

            // Like the other assistants, the k0 and kh assistants are dropped once their displayed
            // result no longer matches the coefficient.
            if (this.CoefficientPousseeTerreRepos.DisplayValue != this.AssistantCoefficientPousseeTerreRepos?.CoefficientPousseeTerresRepos?.DisplayValue)
            {
                this.AssistantCoefficientPousseeTerreRepos = null;
            }
            if (this.CoefficientReactionHorizontal.DisplayValue != this.AssistantCoefficientReaction?.CoefficientReaction?.DisplayValue)
            {
                this.AssistantCoefficientReaction = null;
            }

            return integrity;
        }

        /// <summary>
        /// Compare les données des couches de soil
        /// </summary>
        /// <param name="sol1"></param>
        /// <param name="sol2"></param>
        /// <returns></returns>
        public static int CompareSoilDataByNiveauToit(Project project, Soil sol1, Soil sol2)
        {
            // Null layers sort after non-null ones, and two nulls compare equal.
            if (sol1 == null && sol2 == null)
            {
                return 0;
            }

            if (sol1 == null || sol2 == null)
            {
                if (sol1 != null)
                {
                    return -1;
                }
                return 1;
            }

            // Layers with a null or void level sort after layers with a level, and two such layers
            // compare equal.
            if (sol1.NiveauToitCouche.IsNullOrVoid() && sol2.NiveauToitCouche.IsNullOrVoid())
            {
                return 0;
            }

            if (sol1.NiveauToitCouche.IsNullOrVoid() || sol2.NiveauToitCouche.IsNullOrVoid())
            {
                if (!sol1.NiveauToitCouche.IsNullOrVoid())
                {
                    return -1;
                }
                return 1;
            }

            // Both layers hold the same Data instance, so they are equal without calling the
            // helper.
            if (ReferenceEquals(sol1.NiveauToitCouche, sol2.NiveauToitCouche))
            {
                return 0;
            }

            // Returns -1 whenever SoilHelper.Point1EstEnDessousDePoint2 returns false for (sol1,
            // sol2) under the project's TypeProjetCotesProfondeurs option, and 1 otherwise. The
            // order therefore depends on that option.
            if (!SoilHelper.Point1EstEnDessousDePoint2(sol1.NiveauToitCouche, sol2.NiveauToitCouche, project.ProjectOptions.TypeProjetCotesProfondeurs))
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Clears the entered text of k0, ka, kp, kd and kr, drops the k0 assistant and replaces
        /// the Ka/Kp assistant with a new one. kac and kpc are cleared only when c is non-zero;
        /// with c = 0 they keep their values.
        /// </summary>
        public void ResetCoefficientsFromPhi()
        {
            this.CoefficientPousseeTerreRepos.SaveInputValue(string.Empty);
            this.CoefficientPousseeActiveHorizontale.SaveInputValue(string.Empty);
            this.CoefficientPousseePassiveHorizontale.SaveInputValue(string.Empty);
            this.CoefficientDecompression.SaveInputValue(string.Empty);
            this.CoefficientRecompression.SaveInputValue(string.Empty);
            this.AssistantCoefficientPousseeTerreRepos = null;
            this.AssistantKayKpy = new AssistantKayKpy();
            if (Cohesion.Value != 0)
            {
                ResetCoefficientsFromC();
            }
        }

        /// <summary>
        /// Clears only ka and kp, with their assistant, and kac and kpc when c is non-zero. k0, kd
        /// and kr are left alone.
        /// </summary>
        public void ResetCoefficientsFromDaDp()
        {
            this.CoefficientPousseeActiveHorizontale.SaveInputValue(string.Empty);
            this.CoefficientPousseePassiveHorizontale.SaveInputValue(string.Empty);
            this.AssistantKayKpy = new AssistantKayKpy();
            if (Cohesion.Value != 0)
            {
                ResetCoefficientsFromC();
            }
        }

        /// <summary>
        /// Clears kac and kpc and drops their shared assistant, so the two always go together.
        /// </summary>
        public void ResetCoefficientsFromC()
        {
            this.CoefficientPousseeAppliqueCohesion.SaveInputValue(string.Empty);
            this.CoefficientButeeAppliqueCohesion.SaveInputValue(string.Empty);
            this.AssistantKacKpc = null;
        }

        /// <summary>
        /// Clears kh and drops its assistant. dkh is not touched.
        /// </summary>
        public void ResetCoefficientReaction()
        {
            this.CoefficientReactionHorizontal.SaveInputValue(string.Empty);
            this.AssistantCoefficientReaction = null;
        }

        /// <summary>
        /// Détermine si un sol est présent dans une liste
        /// </summary>
        /// <param name="searchedSoil">sol recherché</param>
        /// <param name="list">liste de sol</param>
        /// <returns>true si le sol recherché est dans la liste, false sinon</returns>
        public static bool IsSolInListSols(Soil searchedSoil, IEnumerable<Soil> list)
        {
            // True exactly when GetSolInListSols finds a layer with the same Identifiant.
            return GetSolInListSols(searchedSoil, list) != null;
        }

        /// <summary>
        /// Récupère un sol dans une liste, si il est présent
        /// </summary>
        /// <param name="searchedSoil">sol recherché</param>
        /// <param name="list">liste de sol</param>
        /// <returns></returns>
        public static Soil GetSolInListSols(Soil searchedSoil, IEnumerable<Soil> list)
        {
            // On cherche un sol qui correspond, même sans les couleurs
            foreach (Soil soil in list)
            {
                // Matching uses Identifiant alone, so a layer filled through CopyFrom is not
                // found, because it keeps its own Identifiant. The first match in list order is
                // returned.
                if (soil.Identifiant == searchedSoil.Identifiant)
                {
                    return soil;
                }
            }
            return null;
        }

        /// <summary>
        /// Get all LineToPrintWizard in Sol
        /// </summary>
        /// <param name="libelleAction"></param>
        /// <param name="reader"></param>
        /// <returns></returns>
        public List<LineToPrintWizard> GetAllLinesToPrintWizard(string libelleAction, IKeriselAbsiReader reader)
        {
            // Lines are added in a fixed order: k0, Ka, Kp, kac, kpc, then kh. Each line appears
            // only when its assistant exists or is selected.
            List<LineToPrintWizard> linesToPrint = new List<LineToPrintWizard>();
            if (AssistantCoefficientPousseeTerreRepos != null)
            {
                linesToPrint.Add(AssistantCoefficientPousseeTerreRepos.GetLineToPrintWizard(libelleAction, this.Nom));
            }
            // Ka and Kp are printed only when their selection is not Aucun, which CheckIntegrity
            // sets once the values stop matching.
            if (this.AssistantKayKpy.SelectedAssistantKa != AssistantKayKpy.EnumAssistantKayKpy.Aucun)
            {
                linesToPrint.Add(AssistantKayKpy.GetLineToPrintWizard(AssistantCoulomb.EnumAssistantCoulombType.Poussee, AssistantKayKpy.SelectedAssistantKa, libelleAction, this.Nom, reader));
            }
            if (this.AssistantKayKpy.SelectedAssistantKp != AssistantKayKpy.EnumAssistantKayKpy.Aucun)
            {
                linesToPrint.Add(AssistantKayKpy.GetLineToPrintWizard(AssistantCoulomb.EnumAssistantCoulombType.Butee, AssistantKayKpy.SelectedAssistantKp, libelleAction, this.Nom, reader));
            }
            if (AssistantKacKpc != null)
            {
                // The same kac/kpc assistant gives two lines, with true for the kac line and false
                // for the kpc line.
                linesToPrint.Add(AssistantKacKpc.GetLineToPrintWizard(true, libelleAction, this.Nom));
            }
            if (AssistantKacKpc != null)
            {
                linesToPrint.Add(AssistantKacKpc.GetLineToPrintWizard(false, libelleAction, this.Nom));
            }
            if (AssistantCoefficientReaction != null)
            {
                linesToPrint.Add(AssistantCoefficientReaction.GetLineToPrintWizard(libelleAction, this.Nom));
            }
            return linesToPrint;
        }

        public string GetLabelToDraw(DrawingSettings.DrawingSettings.EnumDataToDraw dataToDraw)
        {
            // Any value not handled below returns an empty string.
            string _labelToReturn = "";
            switch (dataToDraw)
            {
                case DrawingSettings.DrawingSettings.EnumDataToDraw.Cote:
                    _labelToReturn = this.NiveauToitCouche.DisplayValueAndUnit;
                    break;
                case DrawingSettings.DrawingSettings.EnumDataToDraw.Nom:
                    _labelToReturn = this.Nom;
                    break;
                case DrawingSettings.DrawingSettings.EnumDataToDraw.ParamSol:
                    // Five lines: γ and γd with their units, the localized behavior, then φ and c.
                    // The format string has nine placeholders in that order.
                    _labelToReturn = string.Format("{0}={1}\n{2}={3}\n{4}\n{5}={6}\n{7}={8}",
                       Project.Localizer["KreaPrintSynthPhas.ActionRedefinitionCouchesSols.Soil.PoidsVolumiqueHumide", LocalizedGroup.Controls],
                       this.PoidsVolumiqueHumide.DisplayValueAndUnit,
                       Project.Localizer["KreaPrintSynthPhas.ActionRedefinitionCouchesSols.Soil.PoidsVolumiqueDejauge", LocalizedGroup.Controls],
                       this.PoidsVolumiqueDejauge.DisplayValueAndUnit,
                       this.Behavior.LocalizedString(),
                       Project.Localizer["KreaPrintSynthPhas.ActionRedefinitionCouchesSols.Soil.AngleFrottement", LocalizedGroup.Controls],
                       this.AngleFrottement.DisplayValueAndUnit,
                       Project.Localizer["KreaPrintSynthPhas.ActionRedefinitionCouchesSols.Soil.Cohesion", LocalizedGroup.Controls],
                       this.Cohesion.DisplayValueAndUnit);
                    break;
                default:
                    break;
            }
            return _labelToReturn;
        }

        /// <summary>
        /// Recomputes coefficients in dependency order: k0 first, then kd and kr from it, then kac
        /// and kpc from φ and the δ ratios, and last kp and ka. With allowChangek0 false, or for a
        /// non-drained layer, k0 is not recomputed. kd and kr follow k0 only for drained layers.
        /// </summary>
        public void AutomaticWizard(bool allowChangek0, IKeriselAbsiReader reader)
        {
            if (allowChangek0)
            {
                if (this.Behavior == EnumSoilBehavior.Drained)
                {
                    AssistantCoefficientPousseeTerreRepos = new AssistantCoefficientPousseeTerresRepos(AngleFrottement);
                    this.CoefficientPousseeTerreRepos.Value = AssistantCoefficientPousseeTerreRepos.CoefficientPousseeTerresRepos.Value;
                }
            }
            if (this.Behavior == EnumSoilBehavior.Drained)
            {
                this.CoefficientDecompression.Value = this.CoefficientPousseeTerreRepos.Value;
                this.CoefficientRecompression.Value = this.CoefficientPousseeTerreRepos.Value;
            }
            // A void or zero c sets kac and kpc to 0 and leaves AssistantKacKpc as it is.
            if (this.Cohesion.IsNullOrVoid() || this.Cohesion.Value == 0)
            {
                this.CoefficientPousseeAppliqueCohesion.Value = 0;
                this.CoefficientButeeAppliqueCohesion.Value = 0;
            }
            else
            {
                AssistantKacKpc = new AssistantKacKpc(AngleFrottement, ObliquiteContraintePoussee, ObliquiteContrainteButee);
                this.CoefficientPousseeAppliqueCohesion.Value = AssistantKacKpc.Kac.Value;
                this.CoefficientButeeAppliqueCohesion.Value = AssistantKacKpc.Kpc.Value;
            }

            // Both Ka and Kp are set up from φ with their own δ ratio and selected. This means ka
            // and kp are always recomputed here, whatever the behavior.
            this.AssistantKayKpy.AssistantKeriselAbsi.AssistantKa.SetDefautValuesForAutomaticWizard(AngleFrottement, ObliquiteContraintePoussee);
            this.AssistantKayKpy.AssistantKeriselAbsi.AssistantKp.SetDefautValuesForAutomaticWizard(AngleFrottement, ObliquiteContrainteButee);
            this.AssistantKayKpy.SelectedAssistantKa = AssistantKayKpy.EnumAssistantKayKpy.KeriselAbsi;
            this.AssistantKayKpy.SelectedAssistantKp = AssistantKayKpy.EnumAssistantKayKpy.KeriselAbsi;

            // kp is computed before ka. Both use the reader that the caller passes in.
            this.CoefficientPousseePassiveHorizontale.Value = AssistantKayKpy.KpNew(reader).Value;
            this.CoefficientPousseeActiveHorizontale.Value = AssistantKayKpy.KaNew(reader).Value;
        }
    }
    #endregion Méthodes publiques

}
