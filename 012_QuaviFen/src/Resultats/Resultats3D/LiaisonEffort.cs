using QuaviFen.ConvertibleData;
using MessagePack;
using System.ComponentModel;

namespace QuaviFen.Resultats.Resultats3D
{
    #region Efforts

    /// <summary>
    /// Readonly result record for one support link. Only Index is serialized with MessagePack; the
    /// six raw components carry no Key and are not written by the serializer.
    /// </summary>
    [MessagePackObject]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public readonly struct LiaisonEffort
    {
        /// <summary>
        /// Forces are in kN and moments in kN.m. They are exposed only through the ResultDataStruct
        /// wrappers below, so unit conversion and labels stay in one place.
        /// </summary>
        private readonly double _fx, _fy, _fz, _mx, _my, _mz;

        /// <summary>
        /// The constructor takes an int index and stores it in the long Index property through an
        /// implicit widening.
        /// </summary>
        public LiaisonEffort(int index, double fx, double fy, double fz, double mx, double my, double mz) 
        {
            Index = index;
            _fx = fx;
            _fy = fy;
            _fz = fz;
            _mx = mx;
            _my = my;
            _mz = mz;
        }
        /// <summary>
        /// This is the only key in the MessagePack contract. Adding a serialized member needs a
        /// new, unused key number.
        /// </summary>
        [Key(0)] public long Index { get; }

        /// <summary>
        /// Force suivant x à l'ax d'une liaison [Kn]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct ForceX => new(_fx, "Fx", EnumDataType.Effort);

        /// <summary>
        /// Force suivant y à l'ax d'une liaison [Kn]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct ForceY => new(_fy, "Fy", EnumDataType.Effort);

        /// <summary>
        /// Force suivant z à l'ax d'une liaison [Kn]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct ForceZ => new(_fz, "Fz", EnumDataType.Effort);


        /// <summary>
        /// Moment suivant x à l'ax d'une liaison [KN.m]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct MomentX => new(_mx, "Mx", EnumDataType.Effort);

        /// <summary>
        /// Moment suivant y à l'ax d'une liaison [KN.m]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct MomentY => new(_my, "My", EnumDataType.Effort);

        /// <summary>
        /// Moment suivant z à l'ax d'une liaison [KN.m]
        /// </summary>
        [IgnoreMember]
        public ResultDataStruct MomentZ => new(_mz, "Mz", EnumDataType.Effort);

    }
    #endregion
}
