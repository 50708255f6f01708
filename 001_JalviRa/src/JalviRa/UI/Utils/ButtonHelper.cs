/*
 * Registers an attached boolean IsValid property on Button, defaulting to true and not inherited
 * by child elements, with static get and set accessors for code or XAML.
 */
using Avalonia;
using Avalonia.Controls;

namespace JalviRa.UI.Utils;

public class ButtonHelper
{
    public static readonly AttachedProperty<bool> IsValidProperty =
        AvaloniaProperty.RegisterAttached<ButtonHelper, Button, bool>(
            "IsValid",
            true, false);

    public static void SetIsValid(Button obj, bool value)
    {
        obj.SetValue(IsValidProperty, value);
    }

    public static bool GetIsValid(Button obj)
    {
        return obj.GetValue(IsValidProperty);
    }
}
