namespace ViewModels.Other
{
    /// <summary>
    /// Names of the container registrations that hold one chart each (the bootstrapper registers
    /// one <c>IGraphWithTableViewModel</c> under every name; the phases and envelopes page asks for
    /// them by name).
    /// </summary>
    public static class UnityNames
    {
        public const string GraphWithTableBendingMomentsGraphType = nameof(GraphWithTableBendingMomentsGraphType);
        public const string GraphWithTableBendingMomentsXGraphType = nameof(GraphWithTableBendingMomentsXGraphType);
        public const string GraphWithTableBendingMomentsYGraphType = nameof(GraphWithTableBendingMomentsYGraphType);
        public const string GraphWithTableShearForcesGraphType = nameof(GraphWithTableShearForcesGraphType);
        public const string GraphWithTableShearForcesXGraphType = nameof(GraphWithTableShearForcesXGraphType);
        public const string GraphWithTableShearForcesYGraphType = nameof(GraphWithTableShearForcesYGraphType);
        public const string GraphWithTableAxialForcesGraphType = nameof(GraphWithTableAxialForcesGraphType);
    }
}
