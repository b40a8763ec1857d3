/*
 * Defines two kinds of diagram point used by phasing actions. One is for imposed pressures (level,
 * limit active pressure, limit passive pressure, at-rest pressure); the other, in the Obsoletes
 * namespace, is for hydraulic diagrams (level, potential, pressure). Each point validates itself
 * by adding errors to the parent action passed in and shifts its level values when transposed.
 * Each also offers a static comparer that orders points from top to bottom. The comparer reads the
 * project's elevation-or-depth option, so the same list sorts in opposite numeric directions
 * depending on that setting.
 */
using System;
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Point du diagramme des pressions imposées : niveau, poussée limite, butée limite et pression au repos
    /// </summary>
    public class PointPressionsImposees : ITransposable
    {
        /// <summary>
        /// Colonne d'un diagramme
        /// </summary>
        public enum EnumDataPBImposee
        {
            PousseeLimiteImposee,
            ButeeLimiteImposee,
            PressionReposImposee
        }

        public PointPressionsImposees()
        {
            Niveau = new Data("z", EnumDataType.DistanceCote);
            PousseeLimiteImposee = new Data("pa", EnumDataType.Pression);
            ButeeLimiteImposee = new Data("pp", EnumDataType.Pression);
            PressionReposImposee = new Data("p0", EnumDataType.Pression);
        }

        /// <summary>
        /// Chains to the default constructor so the four Data objects exist before their values are
        /// written.
        /// </summary>
        public PointPressionsImposees(double niveau, double poussee, double butee, double repos) : this()
        {
            Niveau.Value = niveau;
            PousseeLimiteImposee.Value = poussee;
            ButeeLimiteImposee.Value = butee;
            PressionReposImposee.Value = repos;
        }

        /// <summary>
        /// Not serialized, so after XML reading it holds its default 0 until something sets it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int Numero { get; set; }

        public Data Niveau { get; set; }
        public Data PousseeLimiteImposee { get; set; }
        public Data ButeeLimiteImposee { get; set; }
        public Data PressionReposImposee { get; set; }

        /// <summary>
        /// Maps a column to its Data. Niveau has no column, and any value other than the first two,
        /// including an out-of-range cast, falls to PressionReposImposee.
        /// </summary>
        public Data GetData(EnumDataPBImposee colonne)
        {
            switch (colonne)
            {
                case EnumDataPBImposee.PousseeLimiteImposee: return PousseeLimiteImposee;
                case EnumDataPBImposee.ButeeLimiteImposee: return ButeeLimiteImposee;
                default: return PressionReposImposee;
            }
        }

        /// <summary>
        /// Le point doit avoir un niveau et des pressions renseignées, la poussée limite au plus égale à la butée limite
        /// </summary>
        public bool CheckIntegrity(KReaAction parentAction)
        {
            bool ok = true;
            // Every field is checked, so a point missing all four values gets four errors, not
            // one.
            foreach (Data d in new[] { Niveau, PousseeLimiteImposee, ButeeLimiteImposee, PressionReposImposee })
            {
                if (d.IsNullOrVoid() || double.IsNaN(d.Value))
                {
                    parentAction.AddError(d, "PointPressionsImposees.DonneeManquante");
                    ok = false;
                }
            }
            // Compared only when all four values are present. The test is strict, so pa = 50 with
            // pp = 50 passes, while pa = 60 with pp = 40 adds an error on the active pressure.
            if (ok && PousseeLimiteImposee.Value > ButeeLimiteImposee.Value)
            {
                parentAction.AddError(PousseeLimiteImposee, "PointPressionsImposees.PousseeSupButee");
                ok = false;
            }
            return ok;
        }

        public void Transpose(double refValue)
        {
            // Only the level is shifted; the pressures are not positions.
            Niveau.Transpose(refValue);
        }

        /// <summary>
        /// Tri des points du haut vers le bas
        /// </summary>
        public static int ComparePointsByCote(Project project, PointPressionsImposees a, PointPressionsImposees b)
        {
            // With Cotes, b is compared to a, giving descending order such as levels 10, 5, −2.
            // Otherwise the order is ascending, as for depths 0, 3, 8. Either way the top point
            // comes first.
            return project.ProjectOptions.TypeProjetCotesProfondeurs == EnumTypeProjetCotesProfondeurs.Cotes
                ? b.Niveau.Value.CompareTo(a.Niveau.Value)
                : a.Niveau.Value.CompareTo(b.Niveau.Value);
        }
    }
}

namespace QuaviFen.Actions.Obsoletes
{
    /// <summary>
    /// Point d'un diagramme hydraulique : niveau, potentiel et pression
    /// </summary>
    public class PointHydraulique : ITransposable
    {
        public PointHydraulique()
        {
            Niveau = new Data("z", EnumDataType.DistanceCote);
            PotentielHydraulique = new Data("zw", EnumDataType.DistanceCote);
            PressionHydraulique = new Data("uw", EnumDataType.Pression);
        }

        public PointHydraulique(double niveau, double potentiel, double pression) : this()
        {
            Niveau.Value = niveau;
            PotentielHydraulique.Value = potentiel;
            PressionHydraulique.Value = pression;
        }

        public PointHydraulique(Data niveau, Data potentiel, Data pression) : this()
        {
            // Each value is taken through CopyFrom into the Data objects the default constructor
            // has just created.
            Niveau.CopyFrom(niveau);
            PotentielHydraulique.CopyFrom(potentiel);
            PressionHydraulique.CopyFrom(pression);
        }

        [System.Xml.Serialization.XmlIgnore]
        public int Numero { get; set; }

        public Data Niveau { get; set; }
        public Data PotentielHydraulique { get; set; }
        public Data PressionHydraulique { get; set; }

        /// <summary>
        /// Le niveau et la grandeur du mode de définition doivent être renseignés
        /// </summary>
        public bool CheckIntegrity(KReaAction parentAction)
        {
            bool ok = true;
            if (Niveau.IsNullOrVoid()) { parentAction.AddError(Niveau, "PointHydraulique.NiveauManquant"); ok = false; }
            // Either a potential or a pressure is enough; only when both are missing is a single
            // error added, attached to PressionHydraulique.
            if (PotentielHydraulique.IsNullOrVoid() && PressionHydraulique.IsNullOrVoid()) { parentAction.AddError(PressionHydraulique, "PointHydraulique.ValeurManquante"); ok = false; }
            return ok;
        }

        /// <summary>
        /// Même niveau et même grandeur selon le mode de définition
        /// </summary>
        public bool IsIdenticalTo(PointHydraulique other, EnumModeDeDefinitionGradient mode)
        {
            // Uses exact double equality; a null other, or a different level, is never identical.
            if (other == null || Niveau.Value != other.Niveau.Value) return false;
            // Mode PoteniellHydraulique compares potentials, and any other mode compares
            // pressures. Example: levels 2 and 2, potentials 5 and 5, pressures 10 and 12 match in
            // potential mode only.
            return mode == EnumModeDeDefinitionGradient.PoteniellHydraulique
                ? PotentielHydraulique.Value == other.PotentielHydraulique.Value
                : PressionHydraulique.Value == other.PressionHydraulique.Value;
        }

        public void Transpose(double refValue)
        {
            Niveau.Transpose(refValue);
            // Level and potential are both positions and shift together; the pressure stays as it
            // is.
            PotentielHydraulique.Transpose(refValue);
        }

        /// <summary>
        /// Tri des points du haut vers le bas
        /// </summary>
        public static int ComparePointsByCote(Project project, PointHydraulique a, PointHydraulique b)
        {
            return project.ProjectOptions.TypeProjetCotesProfondeurs == EnumTypeProjetCotesProfondeurs.Cotes
                ? b.Niveau.Value.CompareTo(a.Niveau.Value)
                : a.Niveau.Value.CompareTo(b.Niveau.Value);
        }
    }
}
