/*
 * Holds one soil-spring state record for a plate, with its coordinates and three integer states,
 * EtatI, EtatE and EtatB. All values are stored as given by the constructor and are read-only
 * afterwards.
 */
namespace QuaviFen.Resultats.Resultats3D
{
    public readonly struct EtatRessortSolPlaque
    {
        public EtatRessortSolPlaque(int numPlaque, double x, double y, double z,
            int etatI, int etatE, int etatB)
        {
            NumPlaque = numPlaque;
            X = x;
            Y = y;
            Z = z;
            EtatI = etatI;
            EtatE = etatE;
            EtatB = etatB;
        }

        public int NumPlaque { get; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public int EtatI { get; }
        public int EtatE { get; }
        public int EtatB { get; }
    }
}
