using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.DonneesInitiales
{
    /// <summary>
    /// Noeud du contour d'une fouille 3D
    /// </summary>
    public class NodeStructure
    {
        public NodeStructure()
        {
            X = new Data("x", EnumDataType.DistanceCote, false);
            Y = new Data("y", EnumDataType.DistanceCote, false);
        }

        public NodeStructure(int numero, double x, double y) : this()
        {
            Numero = numero;
            X.Value = x;
            Y.Value = y;
        }

        public int Numero { get; set; }

        public Data X { get; set; }

        public Data Y { get; set; }
    }

    /// <summary>
    /// Fouille rectangulaire : longueurs selon x et y
    /// </summary>
    public class RectangularStructure
    {
        public RectangularStructure()
        {
            XLength = new Data("Lx", EnumDataType.DistanceCote);
            YLength = new Data("Ly", EnumDataType.DistanceCote);
        }

        public RectangularStructure(RectangularStructure source) : this()
        {
            if (source == null) return;
            XLength.CopyFrom(source.XLength);
            YLength.CopyFrom(source.YLength);
        }

        public Data XLength { get; set; }

        public Data YLength { get; set; }

        public bool HasErrors
        {
            get { return XLength.IsNullOrVoid() || YLength.IsNullOrVoid() || XLength.Value <= 0 || YLength.Value <= 0; }
        }

        public bool CheckIntegrity()
        {
            return !HasErrors;
        }
    }

    /// <summary>
    /// Fouille de forme quelconque : contour de noeuds
    /// </summary>
    public class QuelconqueStructure
    {
        public QuelconqueStructure()
        {
            Nodes = new List<NodeStructure>();
        }

        public QuelconqueStructure(QuelconqueStructure source) : this()
        {
            if (source == null) return;
            IsClosed = source.IsClosed;
            foreach (NodeStructure node in source.Nodes) Nodes.Add(new NodeStructure(node.Numero, node.X.Value, node.Y.Value));
        }

        public List<NodeStructure> Nodes { get; set; }

        public bool IsClosed { get; set; }

        public bool CheckIntegrity()
        {
            return Nodes.Count >= 2 && Nodes.TrueForAll(n => !n.X.IsNullOrVoid() && !n.Y.IsNullOrVoid());
        }
    }

    /// <summary>
    /// Section d'écran 3D
    /// </summary>
    public class Section3D
    {
        public Section3D()
        {
            BaseSection = new Data("zb", EnumDataType.DistanceCote);
            EI = new Data("EI", EnumDataType.ProduitInertie);
            EIv = new Data("EIv", EnumDataType.ProduitInertie);
        }

        public Section3D(Section3D source) : this()
        {
            BaseSection.CopyFrom(source.BaseSection);
            EI.CopyFrom(source.EI);
            EIv.CopyFrom(source.EIv);
        }

        /// <summary>
        /// Niveau bas de la section
        /// </summary>
        public Data BaseSection { get; set; }

        /// <summary>
        /// Rigidité en flexion (horizontale si anisotrope)
        /// </summary>
        public Data EI { get; set; }

        /// <summary>
        /// Rigidité en flexion verticale (anisotropie)
        /// </summary>
        public Data EIv { get; set; }

        /// <summary>
        /// La base doit être sous la tête, les rigidités renseignées et positives (EIv si anisotrope)
        /// </summary>
        public bool CheckIntegrity(bool isThermalActivated, bool anisotropie, Data coteTete)
        {
            bool ok = !BaseSection.IsNullOrVoid() && !EI.IsNullOrVoid() && EI.Value > 0;
            if (anisotropie) ok &= !EIv.IsNullOrVoid() && EIv.Value > 0;
            return ok;
        }
    }
}

namespace QuaviFen.Meshers
{
    /// <summary>
    /// Résultat du maillage d'une structure 3D (non enregistré)
    /// </summary>
    public class MesherResults
    {
    }
}

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Condition aux bords d'une poutre 3D
    /// </summary>
    public enum EnumConditionBord
    {
        Encastrement,
        Articulation
    }

    /// <summary>
    /// Profilé choisi dans la bibliothèque pour une poutre ou un bracon 3D
    /// </summary>
    public class BeamData
    {
        public string Nom { get; set; }
    }
}
