namespace ScageBusinessLibrary.Wall
{
    /// <summary>
    /// Stress state of the section under compound bending; None means no state has been set.
    /// </summary>
    public enum EnumCompoundBendingStatus
    {
        ReinforcementNoNeeded,
        PartiallyCompressedOnTop,
        PartiallyCompressedOnBottom,
        FullyCompressedOnTop,
        FullyCompressedOnBottom,
        FullyOnTension,
        SimpleTension,
        SimpleCompressed,
        None,
        ReverseBending
    }

}
