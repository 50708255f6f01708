/*
 * Radio button control over XRadioButton with pressed and checked pseudo-classes and content and
 * icon template parts.
 */
using Sytazo.GurnetUi.Avalonia.AttachedProperties;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// 单选框
/// </summary>
[PseudoClasses(PseudoClassPressed, PseudoClassChecked)]
[TemplatePart(PART_Content, typeof(ContentPresenter))]
[TemplatePart(PART_Icon, typeof(Panel))]
public partial class RadioButton : XRadioButton
{
    /// <summary>
    /// Runs once, before first use of the type.
    /// </summary>
    static RadioButton()
    {
        AttachedPropertyHelper.CreateRadioButtonAttachedProperties();
    }
}
