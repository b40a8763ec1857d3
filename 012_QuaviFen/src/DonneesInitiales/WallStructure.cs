/*
 * Represents one numbered straight wall between two nodes, all set once at construction.
 * LocalizedName joins the LocalizedString of EnumScreenAction.Screen with the number and is
 * excluded from XML serialization.
 */
using System.Xml.Serialization;
using QuaviFen.Actions.Enums;

namespace QuaviFen.DonneesInitiales
{
    public class WallStructure
    {
        public NodeStructure Node1 { get;  }
        public NodeStructure Node2 { get;  }

        public int Number { get; }

        [XmlIgnore]
        public string LocalizedName => $"{EnumScreenAction.Screen.LocalizedString()} {Number}";
    
        public WallStructure(int wallNumber, NodeStructure node1, NodeStructure node2)
        {
            Number = wallNumber;
            Node1 = node1;
            Node2 = node2;
        }
    }
}
