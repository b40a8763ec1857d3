using System;
using UnitsNet;

namespace ScageBusinessLibrary.Loads
{
    public class CircularTorsor : ICircularTorsor
    {
        public CircularTorsor()
        {
            this.Clear();
        }
        /// <summary>
        /// Copies every field, including the Pos/Neg N and V values that FillWith leaves alone.
        /// </summary>
        private CircularTorsor(ICircularTorsor load)
        {
            this.N = load.N;
            this.NPos = load.NPos;
            this.NNeg = load.NNeg;
            this.MxPos = load.MxPos;
            this.MxNeg = load.MxNeg;
            this.MyPos = load.MyPos;
            this.MyNeg = load.MyNeg;
            this.Vx = load.Vx;
            this.VxPos = load.VxPos;
            this.VxNeg = load.VxNeg;
            this.Vy = load.Vy;
            this.VyPos = load.VyPos;
            this.VyNeg = load.VyNeg;
            this._isEmpty = load.IsEmpty;
        }

        // UnitsNet 5 takes no NaN, so an empty (cleared) torsor is marked here: setting N, Vx, Vy
        // or a moment makes it non-empty.
        private bool _isEmpty;
        private Force _n;
        private Force _vx;
        private Force _vy;
        private Torque _mxPos;
        private Torque _mxNeg;
        private Torque _myPos;
        private Torque _myNeg;
        public Force N { get => _n; set { _n = value; _isEmpty = false; } }

        public Force NPos { get; set; }

        public Force NNeg { get; set; }


        public Torque MxPos { get => _mxPos; set { _mxPos = value; _isEmpty = false; } }

        public Torque MxNeg { get => _mxNeg; set { _mxNeg = value; _isEmpty = false; } }

        public Torque MyPos { get => _myPos; set { _myPos = value; _isEmpty = false; } }

        public Torque MyNeg { get => _myNeg; set { _myNeg = value; _isEmpty = false; } }

        /// <summary>
        /// Exact sign combinations are checked first. After that come the cases where one component
        /// is zero, which fall back to a Pos side. If every component is zero, the result is
        /// MxPosMyPos.
        /// </summary>
        public EnumCombinationMxMy CombinationMxMy
        {
            get
            {
                if (this.MxPos.MeganewtonMeters > 0 && this.MyPos.MeganewtonMeters > 0) 
                { return EnumCombinationMxMy.MxPosMyPos; }
                if (this.MxPos.MeganewtonMeters > 0 && this.MyNeg.MeganewtonMeters < 0) 
                { return EnumCombinationMxMy.MxPosMyNeg; }

                if (this.MxNeg.MeganewtonMeters < 0 && this.MyPos.MeganewtonMeters > 0) 
                { return EnumCombinationMxMy.MxNegMyPos; }
                if (this.MxNeg.MeganewtonMeters < 0 && this.MyNeg.MeganewtonMeters < 0) 
                { return EnumCombinationMxMy.MxNegMyNeg; }

                //Cas particuliers
                if (this.MxPos.MeganewtonMeters == 0 && this.MyPos.MeganewtonMeters > 0) 
                { return EnumCombinationMxMy.MxPosMyPos; }
                if (this.MxPos.MeganewtonMeters == 0 && this.MyNeg.MeganewtonMeters < 0) 
                { return EnumCombinationMxMy.MxPosMyNeg; }

                if (this.MxNeg.MeganewtonMeters == 0 && this.MyPos.MeganewtonMeters > 0) 
                { return EnumCombinationMxMy.MxPosMyPos; }
                if (this.MxNeg.MeganewtonMeters == 0 && this.MyNeg.MeganewtonMeters < 0) 
                { return EnumCombinationMxMy.MxPosMyNeg; }

                if (this.MxPos.MeganewtonMeters > 0 && this.MyPos.MeganewtonMeters == 0) 
                { return EnumCombinationMxMy.MxPosMyPos; }
                if (this.MxPos.MeganewtonMeters > 0 && this.MyNeg.MeganewtonMeters == 0) 
                { return EnumCombinationMxMy.MxPosMyPos; }

                if (this.MxNeg.MeganewtonMeters < 0 && this.MyPos.MeganewtonMeters == 0) 
                { return EnumCombinationMxMy.MxNegMyPos; }
                if (this.MxNeg.MeganewtonMeters < 0 && this.MyNeg.MeganewtonMeters == 0) 
                { return EnumCombinationMxMy.MxNegMyPos; }

                return EnumCombinationMxMy.MxPosMyPos;
            }
        }

        /// <summary>
        /// Each axis sums Pos+Neg before the vector norm. For example, Mx 3+(-1)=2 and My 0 give
        /// Mres 2 kN·m.
        /// </summary>
        public Torque Mres
        {
            get
            {
                return Torque.FromKilonewtonMeters(Math.Sqrt(Math.Pow((this.MxPos + this.MxNeg).KilonewtonMeters, 2) + Math.Pow((this.MyPos + this.MyNeg).KilonewtonMeters, 2)));
            }
        }

        public Force Vx { get => _vx; set { _vx = value; _isEmpty = false; } }

        public Force VxPos { get; set; }

        public Force VxNeg { get; set; }

        public Force Vy { get => _vy; set { _vy = value; _isEmpty = false; } }

        public Force VyPos { get; set; }

        public Force VyNeg { get; set; }

        /// <summary>
        /// Empty means N, Vx, Vy and all four moments were cleared and not set since. The Pos/Neg N
        /// and V values are not checked.
        /// </summary>
        public bool IsEmpty => _isEmpty;

        public void Clear()
        {
            this.FillWith(0);
            this._isEmpty = true;
        }

        /// <summary>
        /// Sets N, V and the moments only. NPos, NNeg, VxPos, VxNeg, VyPos and VyNeg keep their
        /// current values.
        /// </summary>
        public void FillWith(double v)
        {
            this.N = Force.FromKilonewtons(v);
            this.Vx = Force.FromKilonewtons(v);
            this.Vy = Force.FromKilonewtons(v);
            this.MxPos = Torque.FromKilonewtonMeters(v);
            this.MxNeg = Torque.FromKilonewtonMeters(v);
            this.MyPos = Torque.FromKilonewtonMeters(v);
            this.MyNeg = Torque.FromKilonewtonMeters(v);
        }

        public ICircularTorsor GetClone()
        {
            return new CircularTorsor(this);
        }
    }
}
