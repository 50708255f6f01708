/*
 * Derives from ImageButtonBase and adds no members of its own.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Metadata;
using Avalonia.Styling;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// Declares ":pressed" as a pseudo-class that styles can select on; this class never sets it
/// itself.
/// </summary>
[PseudoClasses(":pressed")]
public class ImageButton : ImageButtonBase
{
    
}
