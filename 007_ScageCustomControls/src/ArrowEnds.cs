/*
 * Bit flags in which Both (3) is Start | End combined.
 */
using System;

namespace ScageCustomControls
{
    [Flags]
    public enum ArrowEnds
    {
        None = 0,
        Start = 1,
        End = 2,
        Both = 3
    }
}
