using QuaviFen.ConvertibleData;
using MessagePack;
using System.ComponentModel;

namespace QuaviFen.Resultats.Resultats3D
{
    /// <summary>
    /// Soil-spring pressure state at one mesh node, on each side of the wall. Only the three
    /// integer identifiers are serialized with MessagePack; the coordinates and pressures are not
    /// keyed.
    /// </summary>
    [MessagePackObject]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public readonly struct RessortsPression
    {
        /// <summary>
        /// Each Int/Ext pair holds the same quantity for the soil inside and the soil outside the
        /// structure. Coordinates are in m and pressures in kPa.
        /// </summary>
        private readonly double _x, _y, _z, _uInt, _uExt, _smvpInt, _smvpExt, _paInt, _paExt, _pbInt, _pbExt, _p0Int, _p0Ext, _phInt, _phExt;

        /// <summary>
        /// The argument order must match the field order exactly. All values are doubles, so
        /// swapping two arguments compiles without error and silently mislabels the results.
        /// </summary>
        public RessortsPression(int index, int ecran, int index2, double x, double y, double z, double uInt, double uExt, double smvpInt, double smvpExt, double paInt, double paExt, double pbInt, double pbExt, double p0Int, double p0Ext, double phInt, double phExt)
        {
            Index = index;
            Ecran = ecran;
            Index2 = index2;
            _x = x;
            _y = y;
            _z = z;
            _uInt = uInt;
            _uExt = uExt;
            _smvpInt = smvpInt;
            _smvpExt = smvpExt;
            _paInt = paInt;
            _paExt = paExt;
            _pbInt = pbInt;
            _pbExt = pbExt;
            _p0Int = p0Int;
            _p0Ext = p0Ext;
            _phInt = phInt;
            _phExt = phExt;
        }

        /// <summary>
        /// Keys 0 to 2 form the serialized contract. Renumbering them breaks data that was already
        /// stored.
        /// </summary>
        [Key(0)] public int Index { get; }
        [Key(1)] public int Ecran { get; }
        /// <summary>
        /// Index2 is kept as a second index next to Index, and Ecran identifies the wall.
        /// </summary>
        [Key(2)] public int Index2 { get; }

        /// <summary>
        /// Coordonnées X du noeud [m]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct X => new(_x, "x", EnumDataType.DistanceCote);

        /// <summary>
        /// Coordonnées Y du noeud [m]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct Y => new(_y, "y", EnumDataType.DistanceCote);

        /// <summary>
        /// Coordonnées Z du noeud [m]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct Z => new(_z, "z", EnumDataType.DistanceCote);

        /// <summary>
        /// Pression d'eau interne à l'ouvrage [kPa]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct UInt => new(_uInt, nameof(UInt), EnumDataType.Pression);

        /// <summary>
        /// Pression d'eau externe à l'ouvrage [kPa]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct UExt => new(_uExt, nameof(UExt), EnumDataType.Pression);

        /// <summary>
        /// Contrainte moyenne verticale effective en fiche dans le sol interne à l'ouvrage [kPa]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct SmvpInt => new(_smvpInt, nameof(SmvpInt), EnumDataType.Pression);

        /// <summary>
        /// Contrainte moyenne verticale effective en fiche dans le sol externe à l'ouvrage [kPa]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct SmvpExt => new(_smvpExt, nameof(SmvpExt), EnumDataType.Pression);
        

        /// <summary>
        /// Pression limite equivalente au rapport (Effort normal / surface radier du pieux) du terme de pointe en compression dans le sol interne à l'ouvrage [kPa]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct PaInt => new(_paInt, nameof(PaInt), EnumDataType.Pression);

        /// <summary>
        /// Pression limite equivalente au rapport (Effort normal / surface radier du pieux) du terme de pointe en compression dans le sol externe à l'ouvrage [kPa]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct PaExt => new(_paExt, nameof(PaExt), EnumDataType.Pression);


        /// <summary>
        /// Pression limite equivalente au rapport (Effort normal / surface radier du pieux) du pieu en compression en fiche dans le sol interne à l'ouvrage [kPa]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct PbInt => new(_pbInt, nameof(PbInt), EnumDataType.Pression);

        /// <summary>
        /// Pression limite equivalente au rapport (Effort normal / surface radier du pieux) du pieu en compression en fiche dans le sol externe à l'ouvrage [kPa]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct PbExt => new(_pbExt, nameof(PbExt), EnumDataType.Pression);


        /// <summary>
        /// Pression limite equivalente au rapport (Hz/2 / section du pieu) de l'interface sol/pieu en traction [kPa]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct P0Int => new(_p0Int, nameof(P0Int), EnumDataType.Pression);

        /// <summary>
        /// Pression limite equivalente au rapport (Hz/2 / section du pieu) de l'interface sol/pieu en traction [kPa]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct P0Ext => new(_p0Ext, nameof(P0Ext), EnumDataType.Pression);


        /// <summary>
        /// Pression limite equivalente au rapport (Hh/2 / section du pieu) de l'interface sol/pieu en compression en pointe (ou effort de pointe si pointe non active)[kPa]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct PhInt => new(_phInt, nameof(PhInt), EnumDataType.Pression);

        /// <summary>
        /// Pression limite equivalente au rapport (Hh/2 / section du pieu) de l'interface sol/pieu en compression en pointe (ou effort de pointe si pointe non active)[kPa]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct PhExt => new(_phExt, nameof(PhExt), EnumDataType.Pression);
    }
}
