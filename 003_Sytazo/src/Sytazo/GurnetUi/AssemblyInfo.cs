using Avalonia.Metadata;

// The controls under Avalonia's own XML namespace as well, so a view can write <ShadowContainer> unprefixed.
[assembly: XmlnsDefinition("https://github.com/avaloniaui", "Sytazo.GurnetUi.Controls")]
