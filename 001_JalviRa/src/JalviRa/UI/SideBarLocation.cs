/*
 * Flags for sidebar sides; Both is 3, the bitwise union of Left 1 and Right 2.
 */
using System;

namespace JalviRa.UI
{
    [Flags]
    public enum SideBarLocation
    {
        Left = 1,
        Right = 2,
        Both = Left | Right,
    }
}
