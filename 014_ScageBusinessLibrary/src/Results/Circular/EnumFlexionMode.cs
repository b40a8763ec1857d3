namespace ScageBusinessLibrary.Results.Circular
{
    /// <summary>
    /// Which of the axial force N and the bending moments Mx, My a torsor carries.
    /// </summary>
    public enum EnumFlexionMode
    {
        N,
        Mx,
        My,
        NMx,
        NMy,
        MxMy,
        NMxMy,
        Empty,
        // Modes the kernel (008) gives the torsors it builds for the interaction diagrams and the preliminary design.
        DesignModeAxisX,
        ZeroFlexionInX
    }
}
