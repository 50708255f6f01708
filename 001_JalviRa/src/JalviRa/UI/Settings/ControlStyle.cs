using Avalonia.Controls;

namespace JalviRa.UI.Settings;

/// <inheritdoc />
public class CustomButton : Button;

/// <inheritdoc />
public class CustomRadioButton : RadioButton;
