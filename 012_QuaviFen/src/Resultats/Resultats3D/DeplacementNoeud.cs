/*
 * Holds the displacement results of one result point, as one immutable struct for plate points and
 * one for beam points. Each constructor copies its raw doubles into private fields. Each public
 * property wraps a field in a new ResultDataStruct that pairs the value with a short label and an
 * EnumDataType: coordinates use DistanceCote, while displacements and their deltas use
 * PetiteDistance. The plate struct also carries a screen number, a triangle flag and the Un/dUn
 * pair, and it implements IPlaqueResultat, which the beam struct does not. The envelope helpers
 * read Ecran, Z and Un from plate points.
 */
using QuaviFen.ConvertibleData;

namespace QuaviFen.Resultats.Resultats3D
{
    public readonly struct DeplacementsNoeudPlaque : IPlaqueResultat
    {
        /// <summary>
        /// Raw values stay private doubles, and callers see them only through the ResultDataStruct
        /// properties below, which build a fresh wrapper on every read.
        /// </summary>
        private readonly double _x;
        private readonly double _y;
        private readonly double _z;
        private readonly double _ux;
        private readonly double _uy;
        private readonly double _uz;
        /// <summary>
        /// _un and _deltaUn have no counterpart in the beam struct, which has only the three axis
        /// components.
        /// </summary>
        private readonly double _un;
        private readonly double _deltaUx;
        private readonly double _deltaUy;
        private readonly double _deltaUz;
        private readonly double _deltaUn;
        
        /// <summary>
        /// Every argument is stored as given, with no check, and all of them are positional doubles
        /// or ints, so swapping two neighbours such as ux and uy still compiles.
        /// </summary>
        public DeplacementsNoeudPlaque(int numPlaque, int numPoint, int ecran,
            double x, double y, double z,
            double ux, double uy, double uz, double un,
            double deltaUx, double deltaUy, double deltaUz, double deltaUn, bool isTriangle)
        {
            NumPlaque = numPlaque;
            NumPoint = numPoint;
            Ecran = ecran;
            _x = x;
            _y = y;
            _z = z;
            _ux = ux;
            _uy = uy;
            _uz = uz;
            _un = un;
            _deltaUx = deltaUx;
            _deltaUy = deltaUy;
            _deltaUz = deltaUz;
            _deltaUn = deltaUn;
            IsTriangle = isTriangle;
        }

        public int NumPlaque { get; }
        public int Ecran { get; }
        public int NumPoint { get; }
        
        /// <summary>
        /// Coordinates and displacements get different EnumDataType tags, so the same kind of
        /// number can be classified differently depending on the property.
        /// </summary>
        public ResultDataStruct X => new ResultDataStruct(_x, "x", EnumDataType.DistanceCote);
        public ResultDataStruct Y => new ResultDataStruct(_y, "y", EnumDataType.DistanceCote);
        public ResultDataStruct Z => new ResultDataStruct(_z, "z", EnumDataType.DistanceCote);
        public ResultDataStruct Ux => new ResultDataStruct(_ux, "Ux", EnumDataType.PetiteDistance);
        public ResultDataStruct Uy => new ResultDataStruct(_uy, "Uy", EnumDataType.PetiteDistance);
        public ResultDataStruct Uz => new ResultDataStruct(_uz, "Uz", EnumDataType.PetiteDistance);
        /// <summary>
        /// GetUEnvelopesList reads this value, groups it by the rounded Z of the point and reduces
        /// it to a min and a max per height.
        /// </summary>
        public ResultDataStruct Un => new ResultDataStruct(_un, "Un", EnumDataType.PetiteDistance);
        public ResultDataStruct DeltaUx => new ResultDataStruct(_deltaUx, "dUx", EnumDataType.PetiteDistance);
        public ResultDataStruct DeltaUy => new ResultDataStruct(_deltaUy, "dUy", EnumDataType.PetiteDistance);
        public ResultDataStruct DeltaUz => new ResultDataStruct(_deltaUz, "dUz", EnumDataType.PetiteDistance);
        public ResultDataStruct DeltaUn => new ResultDataStruct(_deltaUn, "dUn", EnumDataType.PetiteDistance);
        public bool IsTriangle { get; }
    }
    
    /// <summary>
    /// This is the beam counterpart. It has no screen, no triangle flag and no Un/dUn, and because
    /// it does not implement IPlaqueResultat, the plate envelope helpers cannot take it.
    /// </summary>
    public readonly struct DeplacementsNoeudPoutre
    {
        private readonly double _x;
        private readonly double _y;
        private readonly double _z;
        private readonly double _ux;
        private readonly double _uy;
        private readonly double _uz;
        private readonly double _deltaUx;
        private readonly double _deltaUy;
        private readonly double _deltaUz;
        
        /// <summary>
        /// The constructor takes the same layout as the plate constructor minus ecran, un, deltaUn
        /// and isTriangle, so arguments shift position between the two.
        /// </summary>
        public DeplacementsNoeudPoutre(int numPoutre, int numPoint,
            double x, double y, double z,
            double ux, double uy, double uz,
            double deltaUx, double deltaUy, double deltaUz)
        {
            NumPoutre = numPoutre;
            NumPoint = numPoint;
            _x = x;
            _y = y;
            _z = z;
            _ux = ux;
            _uy = uy;
            _uz = uz;
            _deltaUx = deltaUx;
            _deltaUy = deltaUy;
            _deltaUz = deltaUz;
        }

        public int NumPoutre { get; }
        public int NumPoint { get; }
        public ResultDataStruct X => new ResultDataStruct(_x, "x", EnumDataType.DistanceCote);
        public ResultDataStruct Y => new ResultDataStruct(_y, "y", EnumDataType.DistanceCote);
        public ResultDataStruct Z => new ResultDataStruct(_z, "z", EnumDataType.DistanceCote);
        public ResultDataStruct Ux => new ResultDataStruct(_ux, "Ux", EnumDataType.PetiteDistance);
        public ResultDataStruct Uy => new ResultDataStruct(_uy,"Uy",  EnumDataType.PetiteDistance);
        public ResultDataStruct Uz => new ResultDataStruct(_uz,"Uz",  EnumDataType.PetiteDistance);
        public ResultDataStruct DeltaUx => new ResultDataStruct(_deltaUx,"dUx",  EnumDataType.PetiteDistance);
        public ResultDataStruct DeltaUy => new ResultDataStruct(_deltaUy,"dUy",  EnumDataType.PetiteDistance);
        public ResultDataStruct DeltaUz => new ResultDataStruct(_deltaUz,"dUz",  EnumDataType.PetiteDistance);
    }
}
