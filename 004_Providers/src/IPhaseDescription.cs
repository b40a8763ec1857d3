namespace Providers
{
    /// <summary>
    /// Shared interface for phase source metadata.
    /// </summary>
    public interface IPhaseDescription
    {
        /// <summary>
        /// Together with PhaseNumber, this identifies a phase from a phase source.
        /// </summary>
        string PhaseName { get; }
        int PhaseNumber { get; }
    }
}
