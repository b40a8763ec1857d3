/*
 * Provides the program's preset sets of partial coefficients through one lazily created shared
 * instance, whose dictionary holds defaults for the standard set and the unit set. Any other set
 * name gets a newly built CoefficientsPartiels. Which preset is returned depends on the configured
 * program. CoefficientsV4 keeps a list of Data coefficients that it deep-copies, compares by
 * position and checks for void entries.
 */
using System;
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.DonneesInitiales.CoefPartiels
{
    /// <summary>
    /// Jeux de coefficients partiels prédéfinis du programme
    /// </summary>
    public class ProgramCoefficientsPartiels
    {
        public enum EnumCoefficientsPartiels
        {
            NF94_282_Eurocode7,
            Unitaires,
            Personnalises
        }

        public enum EnumMethodePonderationResistances
        {
            PonderationResistances,
            PonderationEffets
        }

        private static ProgramCoefficientsPartiels _instance;

        public static ProgramCoefficientsPartiels Instance
        {
            get { return _instance ?? (_instance = new ProgramCoefficientsPartiels()); }
        }

        public ProgramCoefficientsPartiels()
        {
            CoefficientsPartielsDefaultValues = new Dictionary<EnumCoefficientsPartiels, CoefficientsPartielsDefaultValues>();
            // Only two of the three names get defaults, so Personnalises never has a dictionary
            // entry.
            foreach (EnumCoefficientsPartiels name in new[] { EnumCoefficientsPartiels.NF94_282_Eurocode7, EnumCoefficientsPartiels.Unitaires })
            {
                CoefficientsPartielsDefaultValues[name] = new CoefficientsPartielsDefaultValues(name);
            }
        }

        public Dictionary<EnumCoefficientsPartiels, CoefficientsPartielsDefaultValues> CoefficientsPartielsDefaultValues { get; private set; }

        /// <summary>
        /// Jeu prédéfini d'une norme pour le programme courant
        /// </summary>
        public CoefficientsPartiels GetCoefficientsPartielsByNormeForCurrentProgram(EnumCoefficientsPartiels name)
        {
            CoefficientsPartielsDefaultValues values;
            // A name with no entry, such as Personnalises, gets a new set built from the name
            // instead of a shared default.
            if (!CoefficientsPartielsDefaultValues.TryGetValue(name, out values)) return new CoefficientsPartiels(name);
            // Both sets come from the same defaults object: AMRetain gets its own set, and any
            // other program gets the KRea set.
            return Configuration.ProgramName == Configuration.EnumProgram.AMRetain ? values.AMRetainCoefficientsPartiels : values.KReaCoefficientsPartiels;
        }
    }

    /// <summary>
    /// Jeu de coefficients partiels : coefficient par nom
    /// </summary>
    public class CoefficientsV4
    {
        public CoefficientsV4()
        {
            Valeurs = new List<Data>();
        }

        public List<Data> Valeurs { get; set; }

        public void CopyFrom(CoefficientsV4 source)
        {
            Valeurs = new List<Data>();
            // The Data copy constructor copies name, type and value but not validation messages,
            // so editing the copy leaves the source untouched.
            foreach (Data d in source.Valeurs) Valeurs.Add(new Data(d));
        }

        public bool EstEgalA(CoefficientsV4 other)
        {
            // Lists are compared by position, not by name.
            if (other == null || other.Valeurs.Count != Valeurs.Count) return false;
            for (int i = 0; i < Valeurs.Count; i++)
            {
                // A void coefficient reads as 0, so the IsVoid test keeps void apart from an
                // entered 0.
                if (Valeurs[i].IsVoid != other.Valeurs[i].IsVoid || Valeurs[i].Value != other.Valeurs[i].Value) return false;
            }
            return true;
        }

        public bool IsValid()
        {
            // An empty list counts as valid, and only void values are rejected, not NaN.
            return Valeurs.TrueForAll(d => !d.IsVoid);
        }
    }

    /// <summary>
    /// Anciens groupes de coefficients (fichiers antérieurs), lus mais plus utilisés
    /// </summary>
    [Obsolete]
    public class CoefPartCasGeneral { }

    [Obsolete]
    public class CoefPartEcranConsole { }

    [Obsolete]
    public class CoefPartBilanVertical { }

    [Obsolete]
    public class CoefPartKranz { }

    [Obsolete]
    public class CoefPartPonderationResistances { }
}
