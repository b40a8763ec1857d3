/*
 * Holds the internal forces and position data of one numbered sheet pile load. CopyFrom copies
 * every field through FillProperties, while CopyKNToMN builds a copy with the forces scaled down.
 */
using System;

namespace ScageBusinessLibrary.SheetPile {

	public class Loads : ILoads, IHasNumber {
		/// <summary>
		/// NEd, VEd and MEd are divided by 1000, a negative NEd becomes 0 and E becomes |E|.
		/// MEdManual is not passed, so the copy keeps its NaN default; NEd -20 gives 0 and MEd 150
		/// gives 0.15.
		/// </summary>
		public ILoads CopyKNToMN() {
			return new Loads {
				Number = Number,
				NEd = Math.Max(NEd / 1000, 0),
				VEd = VEd / 1000,
				MEd = MEd / 1000,
				Z = Z,
				E = Math.Abs(E),
				BucklingLength = BucklingLength,
				Corrosion = Corrosion
			};
		}

		public ILoads CopyFrom() {
			ILoads load = new Loads();
			FillProperties(load);
			return load;
		}

		/// <summary>
		/// All nine properties, including MEdManual, are written onto the given load.
		/// </summary>
		protected void FillProperties(ILoads load) {
			load.Number = Number;
			load.NEd = NEd;
			load.VEd = VEd;
			load.MEd = MEd;
			load.MEdManual = MEdManual;
			load.Z = Z;
			load.E = E;
			load.BucklingLength = BucklingLength;
			load.Corrosion = Corrosion;
		}

		public double MEdManual { get; set; } = double.NaN;

		public Loads() {
		}

		public Loads(double ned, double ved, double med) {
			NEd = ned;
			VEd = ved;
			MEd = med;
			MEd = med;
		}

		public int Number { get; set; }

		/// <summary>
		/// Longueur de flambement de la phase correspondate
		/// </summary>
		public double BucklingLength { get; set; }

		public double NEd { get; set; }
		public double MEd { get; set; }

		/// <summary>
		/// Moment total évalué à partir du moment réel et de la contribution de l'effort normal
		/// </summary>
		public double MEdAbs => Math.Abs(MEd) + Math.Abs(NEd) * Math.Abs(E);

		public double VEd { get; set; }

		public double VEdAbs => Math.Abs(VEd);
		public double E { get; set; }
		public double Z { get; set; }
		public double Corrosion { get; set; }

		/// <summary>
		/// E, BucklingLength, Corrosion and MEdManual are not checked, so a load with only an
		/// eccentricity still counts as null.
		/// </summary>
		public bool IsNull() {
			return Z == 0 && NEd == 0 && MEd == 0 && VEd == 0;
		}
	}
}
