/*
 * Torsor with positive and negative torques and three groups of forces. It supports clearing,
 * filling with one value, scaling by a factor and an emptiness test; typed cloning comes from
 * IGenericCloneable.
 */
namespace ScageBusinessLibrary.Loads
{
    public interface ITorsor: IGenericCloneable<ITorsor>
    {
        Torque MPos { get; set; }
        Torque MNeg { get; set; }
        Force V { get; set; }
        Force VPos { get; set; }
        Force VNeg { get; set; }
        Force N { get; set; }
        Force NPos { get; set; }
        Force NNeg { get; set; }

        bool IsEmpty { get; }
        void Clear();
        void FillWith(double v);
        void Multiply(double multiplicator);
    }
}
