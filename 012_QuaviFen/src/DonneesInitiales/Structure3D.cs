/*
 * Describes a 3D structure as either a rectangle or an arbitrary polygon, plus head level, initial
 * temperature, horizontal and vertical calculation steps, and a list of sections. ComputePolyline
 * derives Nodes from the active shape, and GenerateWalls turns consecutive nodes into
 * WallStructure segments. CheckIntegrity runs both after validating, so GetWalls reflects the last
 * CheckIntegrity call, while EnsureNodesList refreshes only the nodes. It is also an event source
 * with the same SaveTo, Updated and ShallUnsubscribe pattern as CoefficientsPartiels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using QuaviFen.Actions;
using QuaviFen.Actions.Enums;
using QuaviFen.ConvertibleData;
using QuaviFen.Helpers;
using QuaviFen.Meshers;

namespace QuaviFen.DonneesInitiales
{
    public class Structure3D : IEventSource<Structure3D>, ITransposable,IValidatableModel
    {
        public const int TousLesEcrans = 0;
        public bool IsThermalActivated { get; set; }
       
        /// <summary>
        /// This derived list is replaced rather than cleared on each regeneration, and it stays
        /// empty until CheckIntegrity has run.
        /// </summary>
        private List<WallStructure> _walls = new List<WallStructure>();
        public Structure3D()
        {
            InitData();
        }
        /// <summary>
        /// InitData runs first so the Data fields exist before CopyFrom fills them. Both shapes and
        /// every section are copied through their own constructors. Nodes and walls start empty
        /// until rebuilt, and MeshResults is left unset.
        /// </summary>
        public Structure3D(Structure3D structure3D)
        {
            if (structure3D == null)
            {
                throw new ArgumentNullException(nameof(structure3D));
            }
            InitData();
            this.IsThermalActivated = structure3D.IsThermalActivated;
            this.CoteTete.CopyFrom(structure3D.CoteTete);
            this.TemperatureInitiale.CopyFrom(structure3D.TemperatureInitiale);
            this.PasCalculHorizontal.CopyFrom(structure3D.PasCalculHorizontal);
            this.PasCalculVertical.CopyFrom(structure3D.PasCalculVertical);
            this.FormeFouille = structure3D.FormeFouille;
            this.LiaisonEcran=structure3D.LiaisonEcran;
            this.Anisotropie = structure3D.Anisotropie; 
            this.RectangularStructure= new RectangularStructure(structure3D.RectangularStructure);
            this.QuelconqueStructure = new QuelconqueStructure(structure3D.QuelconqueStructure);

            if (structure3D.Sections!=null)
            {
                foreach (var section3D in structure3D.Sections)
                {
                    this.Sections.Add(new Section3D(section3D));
                }
            }
        }

        public void EnsureNodesList()
        {
            ComputePolyline();
        }

        /// <summary>
        /// Rebuilds Nodes from the shape named by FormeFouille. For any other value, Nodes and
        /// IsClosed are left untouched.
        /// </summary>
        private void ComputePolyline()
        {
            if (this.FormeFouille == EnumFormeFouille.Rectangulaire)
            {
                Nodes.Clear();
                // A rectangle with errors leaves Nodes empty but still marked closed. Otherwise,
                // XLength 10 and YLength 6 give nodes 1 to 4 at (0,0), (10,0), (10,6) and (0,6).
                if (!RectangularStructure.HasErrors)
                {
                    Nodes.Add(new NodeStructure(Nodes.Count + 1, 0, 0));
                    Nodes.Add(new NodeStructure(Nodes.Count + 1, RectangularStructure.XLength.Value, 0));
                    Nodes.Add(new NodeStructure(Nodes.Count + 1, RectangularStructure.XLength.Value,
                        RectangularStructure.YLength.Value));
                    Nodes.Add(new NodeStructure(Nodes.Count + 1, 0, RectangularStructure.YLength.Value));
                }

                IsClosed = true;
                return;
            }
            else if (this.FormeFouille == EnumFormeFouille.FormeQuelconque)
            {
                Nodes.Clear();

                // A closed polygon of at least three nodes that the helper reports as clockwise is
                // reversed while keeping its first node, so A, B, C, D becomes A, D, C, B. Open or
                // other polygons are copied in their stored order.
                if (QuelconqueStructure.IsClosed && QuelconqueStructure.Nodes.Count >= 3  &&   Structure3DHelper.IsClockwise(QuelconqueStructure.Nodes))
                {
                    Nodes.Add(QuelconqueStructure.Nodes[0]);

                    for (int i = QuelconqueStructure.Nodes.Count - 1; i > 0; i--)
                    {
                        Nodes.Add(QuelconqueStructure.Nodes[i]);
                    }
                }
                else
                {
                    foreach (var node in QuelconqueStructure.Nodes)
                    {
                        Nodes.Add(node);
                    }
                }

                IsClosed = QuelconqueStructure.IsClosed;
            }
        }
        
        /// <summary>
        /// Shared by both constructors. Sets defaults of 20 for temperature, 1 for the horizontal
        /// step and 0.5 for the vertical step, with a rectangular shape, no anisotropy and a closed
        /// outline.
        /// </summary>
        private void InitData()
        {
            TemperatureInitiale = DataHelper.GetInitializedData(TemperatureInitiale, "T", 20, EnumDataType.Temperature);
            CoteTete = DataHelper.GetInitializedData(CoteTete, "quote",  EnumDataType.DistanceCote);
            PasCalculHorizontal = DataHelper.GetInitializedData(PasCalculHorizontal, "length", 1,
                EnumDataType.DistanceCote);
            PasCalculVertical = DataHelper.GetInitializedData(PasCalculVertical, "length", 0.5,
                EnumDataType.DistanceCote);
            this.FormeFouille = EnumFormeFouille.Rectangulaire;
            this.LiaisonEcran = EnumLiaisonEcran.EncastrementParfait;
            this.Anisotropie = false;
            Sections = new List<Section3D>();
            Nodes = new List<NodeStructure>();
            this.RectangularStructure = new RectangularStructure();
            this.QuelconqueStructure = new QuelconqueStructure();
            this.IsClosed = true;
        }

        public EnumFormeFouille FormeFouille { get; set; }
        public RectangularStructure RectangularStructure { get; set; }
        public QuelconqueStructure QuelconqueStructure { get; set; }
        public Data TemperatureInitiale { get; set; }
        public Data CoteTete { get; set; }
        public bool Anisotropie { get; set; }
        public List<Section3D> Sections { get; set; }
        public List<NodeStructure> Nodes { get; set; }
        public bool IsClosed { get; set; }
        public EnumLiaisonEcran LiaisonEcran { get; set; }

        public Data PasCalculHorizontal { get; set; }
        public Data PasCalculVertical { get; set; }

        [XmlIgnore]
        public MesherResults MeshResults { get; set; }

        public event Action<Structure3D> Updated;
        public event Action<Structure3D> SaveTo;
        public event Action<Structure3D> ShallUnsubscribe;
        public void OnNeedSaveTo(IEventSinkBase mySinkObject)
        {
            this.SaveTo?.Invoke(this);
            this.Updated?.Invoke(this);
        }

        public void OnDies(IEventSinkBase mySinkObject, Type mySourceType)
        {
            if (mySourceType == null || mySourceType == this.GetType())
            {
                this.Updated = null;
                this.SaveTo = null;
                this.ShallUnsubscribe?.Invoke(this);
                this.ShallUnsubscribe = null;
            }
        }
         

        /// <summary>
        /// Uses &amp;= rather than &amp;&amp; so every check runs even after one fails. Nodes and
        /// walls are rebuilt here whatever the outcome, before each section is checked against the
        /// thermal flag, Anisotropie and CoteTete.
        /// </summary>
        public bool CheckIntegrity()
        {
            bool isValid = true;

            if (this.FormeFouille == EnumFormeFouille.Rectangulaire)
            {
                isValid &= RectangularStructure.CheckIntegrity();
            }
            else if (this.FormeFouille == EnumFormeFouille.FormeQuelconque)
            {
                isValid &= this.QuelconqueStructure.CheckIntegrity();
            }

            isValid &= DataHelper.DataBasicCheckIntegrity(CoteTete);
            isValid &= DataHelper.DataBasicCheckIntegrity(TemperatureInitiale);
            isValid &= DataHelper.DataBasicCheckIntegrity(PasCalculHorizontal);
            isValid &= DataHelper.DataBasicCheckIntegrity(PasCalculVertical);

            ComputePolyline();
            GenerateWalls();

            foreach (var section in this.Sections)
            {
                isValid &= section.CheckIntegrity(IsThermalActivated, Anisotropie, CoteTete);
            }

            return isValid;
        }

        /// <summary>
        /// Wall k joins Nodes[k-1] and Nodes[k], numbered from 1, and a closed outline adds a last
        /// wall back to the first node. Four closed nodes give four walls and four open ones give
        /// three. Fewer than two nodes give none.
        /// </summary>
        private void GenerateWalls()
        {
            _walls=new List<WallStructure>();
            if (Nodes.Count < 2)
            {
                return;
            }

            for (var index = 0; index < Nodes.Count-1; index++)
            {
                _walls.Add(new WallStructure(_walls.Count+1, Nodes[index], Nodes[index+1]));
            }

            if (IsClosed)
            {
                _walls.Add(new WallStructure(_walls.Count + 1, Nodes[Nodes.Count-1], Nodes[0]));
            }
        }

        /// <summary>
        /// Only CoteTete and each section's BaseSection are passed refValue. The other Data values
        /// are not transposed.
        /// </summary>
        public void Transpose(double refValue)
        {
            this.CoteTete.Transpose(refValue);
            foreach (var section in this.Sections)
            {
               section.BaseSection.Transpose(refValue); 
            }
        }

        /// <summary>
        /// Takes EIv when Anisotropie is set and EI otherwise. It keeps section order and skips
        /// values that DataHelper reports as null or void.
        /// </summary>
        public List<Data> GetEIValuesForSchmittAssistant()
        {
            var eis= new List<Data>();

            foreach (Section3D section in Sections)
            {
                Data ei = this.Anisotropie? section.EIv:section.EI;
                if (!DataHelper.IsNullOrVoid(ei))
                {
                    eis.Add(ei);
                }
            }

            return eis;
        }
        
        /// <summary>
        /// Returns the internal list itself, so callers see the walls from the last generation. A
        /// later regeneration assigns a new list and does not change one already handed out.
        /// </summary>
        public List<WallStructure> GetWalls()
        {
            return this._walls;
        }
    }
}
