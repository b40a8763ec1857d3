/*
 * Holds internal force results at plate points and at beam sections, each as an immutable struct
 * built once from raw doubles. Public properties wrap each stored double in a new ResultDataStruct
 * that carries a label and an EnumDataType. Nxx, Nyy, Nxy, Sx and Sy are tagged PoidsSurfacique,
 * moments are tagged Moment, N, Vy and Vz are tagged Effort, and Nx and Ny are tagged
 * SansUniteNonFormate. The plate struct carries a screen number and a triangle flag, and it feeds
 * the Myy and Sy envelope helpers through Ecran, Z, Myy and Sy.
 */
using QuaviFen.ConvertibleData;

namespace QuaviFen.Resultats.Resultats3D
{
    /// <summary>
    /// Résultats aux points de plaques
    /// </summary>
    public readonly struct EffortsPointPlaque : IPlaqueResultat
    {
        private readonly double _x;
        private readonly double _y;
        private readonly double _z;
        /// <summary>
        /// The three membrane components all get the same PoidsSurfacique tag as the two shear
        /// values below.
        /// </summary>
        private readonly double _nxx;
        private readonly double _nyy; 
        private readonly double _nxy; 
        /// <summary>
        /// GetSyEnvelopesList reads _sy through Sy; _sx is exposed but no envelope is built from it
        /// here.
        /// </summary>
        private readonly double _sx;  
        private readonly double _sy;  
        private readonly double _mxx;
        private readonly double _myy; 
        private readonly double _mxy; 
        
        /// <summary>
        /// All the force arguments are positional doubles, so a swapped pair such as nxx and nyy
        /// compiles silently and gives wrong results.
        /// </summary>
        public EffortsPointPlaque(int numPlaque, int numPoint, int ecran, double x, double y, double z,
            double nxx, double nyy, double nxy, double sx, double sy, double mxx, double myy, double mxy, bool isTriangle)
        {
            NumPlaque = numPlaque;
            NumPoint = numPoint;
            Ecran = ecran;
            _x = x;
            _y = y;
            _z = z;
            _nxx = nxx;
            _nyy = nyy;
            _nxy = nxy;
            _sx = sx;
            _sy = sy;
            _mxx = mxx;
            _myy = myy;
            _mxy = mxy;
            IsTriangle = isTriangle;
        }
        public int NumPlaque { get; }
        public int NumPoint { get; }
        public int Ecran { get; }
        public ResultDataStruct X => new ResultDataStruct(_x, "x", EnumDataType.DistanceCote);  
        public ResultDataStruct Y => new ResultDataStruct(_y, "y", EnumDataType.DistanceCote); 
        public ResultDataStruct Z => new ResultDataStruct(_z, "z", EnumDataType.DistanceCote);  
        public ResultDataStruct Nxx => new ResultDataStruct(_nxx,"Nxx",  EnumDataType.PoidsSurfacique);  
        public ResultDataStruct Nyy => new ResultDataStruct(_nyy,"Nyy",  EnumDataType.PoidsSurfacique);  
        public ResultDataStruct Nxy => new ResultDataStruct(_nxy,"Nxy",  EnumDataType.PoidsSurfacique);  
        public ResultDataStruct Sx => new ResultDataStruct(_sx,  "Sx", EnumDataType.PoidsSurfacique);  
        public ResultDataStruct Sy => new ResultDataStruct(_sy,  "Sy", EnumDataType.PoidsSurfacique);  
        /// <summary>
        /// The plate moments pass a fourth argument, true, to ResultDataStruct, while the beam
        /// moments Mx, My and Mz below use the three-argument form. The two kinds of moment are
        /// therefore not built the same way.
        /// </summary>
        public ResultDataStruct Mxx => new ResultDataStruct(_mxx, "Mxx",EnumDataType.Moment, true);  
        public ResultDataStruct Myy => new ResultDataStruct(_myy, "Myy",EnumDataType.Moment, true);  
        /// <summary>
        /// GetMyyEnvelopesList reads only Myy from these three moments.
        /// </summary>
        public ResultDataStruct Mxy => new ResultDataStruct(_mxy, "Mxy",EnumDataType.Moment, true);
        public bool IsTriangle { get; }
    }
    
    /// <summary>
    /// Résultats aux sections de poutres
    /// </summary>
    public readonly struct EffortsSectionPoutre
    {
        private readonly double _x;
        private readonly double _y;
        private readonly double _z;
        private readonly double _n;
        private readonly double _vy;
        private readonly double _vz;
        private readonly double _mx;
        private readonly double _my;
        private readonly double _mz;
        /// <summary>
        /// _nx and _ny are stored next to the forces but tagged SansUniteNonFormate rather than
        /// with a force or moment type.
        /// </summary>
        private readonly double _nx;
        private readonly double _ny;
        
        /// <summary>
        /// numPoutre comes first in the constructor, while NumPoint is declared before NumPoutre
        /// below; only the constructor order matters when building.
        /// </summary>
        public EffortsSectionPoutre(int numPoutre, int numPoint, double x, double y, double z,
            double n, double vy, double vz, double mx, double my, double mz, double nx, double ny)
        {
            NumPoutre = numPoutre;
            NumPoint = numPoint;
            _x = x;
            _y = y;
            _z = z;
            _n = n;
            _vy = vy;
            _vz = vz;
            _mx = mx;
            _my = my;
            _mz = mz;
            _nx = nx;
            _ny = ny;
        }

        public int NumPoint { get; }
        public int NumPoutre { get; }
        public ResultDataStruct X => new ResultDataStruct(_x, "x", EnumDataType.DistanceCote); 
        public ResultDataStruct Y => new ResultDataStruct(_y, "y", EnumDataType.DistanceCote);
        public ResultDataStruct Z => new ResultDataStruct(_z, "z", EnumDataType.DistanceCote);
        public ResultDataStruct N => new ResultDataStruct(_n,  "N", EnumDataType.Effort);
        public ResultDataStruct Vy => new ResultDataStruct(_vy, "Vy",EnumDataType.Effort);
        public ResultDataStruct Vz => new ResultDataStruct(_vz, "Vz",EnumDataType.Effort);
        public ResultDataStruct Mx => new ResultDataStruct(_mx, "Mx",EnumDataType.Moment);
        public ResultDataStruct My=> new ResultDataStruct(_my, "My",EnumDataType.Moment);
        public ResultDataStruct Mz => new ResultDataStruct(_mz, "Mz",EnumDataType.Moment);
        /// <summary>
        /// These properties use the same unformatted tag for both values.
        /// </summary>
        public ResultDataStruct Nx => new ResultDataStruct(_nx, "Nx",EnumDataType.SansUniteNonFormate);
        public ResultDataStruct Ny => new ResultDataStruct(_ny, "Ny",EnumDataType.SansUniteNonFormate);
    }
}
