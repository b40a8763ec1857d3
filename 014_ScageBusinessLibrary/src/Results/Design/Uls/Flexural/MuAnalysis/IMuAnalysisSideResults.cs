namespace ScageBusinessLibrary.Results.Design.Uls.Flexural.MuAnalysis
{
    /// <summary>
    /// μ analysis of a section for one bending side: the geometry it was made on.
    /// </summary>
    public interface IMuAnalysisSideResults
    {
        IGeometryAnalysis GeometryAnalysis { get; set; }
    }

    public class MuAnalysisSideResults : IMuAnalysisSideResults
    {
        public IGeometryAnalysis GeometryAnalysis { get; set; }
    }
}
