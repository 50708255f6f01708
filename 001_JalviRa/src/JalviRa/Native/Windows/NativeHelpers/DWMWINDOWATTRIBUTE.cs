namespace JalviRa.Native.Windows.NativeHelpers;

/// <summary>
/// The numeric values are the DwmGetWindowAttribute and DwmSetWindowAttribute indexes, so none of
/// them may be renumbered.
/// </summary>
internal enum DWMWINDOWATTRIBUTE
{
    DWMWA_NCRENDERING_ENABLED = 0,
    DWMWA_NCRENDERING_POLICY = 1,
    DWMWA_TRANSITIONS_FORCEDISABLED = 2,
    DWMWA_ALLOW_NCPAINT = 3,
    DWMWA_CAPTION_BUTTON_BOUNDS = 4,
    DWMWA_NONCLIENT_RTL_LAYOUT = 5,
    DWMWA_FORCE_ICONIC_REPRESENTATION = 6,
    DWMWA_FLIP3D_POLICY = 7,
    DWMWA_EXTENDED_FRAME_BOUNDS = 8,
    DWMWA_HAS_ICONIC_BITMAP = 9,
    DWMWA_DISALLOW_PEEK = 10,
    DWMWA_EXCLUDED_FROM_PEEK = 11,
    /// <summary>
    /// Setting this attribute hides the window from view without unmapping it.
    /// </summary>
    DWMWA_CLOAK = 12,
    DWMWA_CLOAKED = 13,
    DWMWA_FREEZE_REPRESENTATION = 14,
    DWMWA_LAST = 15
}
