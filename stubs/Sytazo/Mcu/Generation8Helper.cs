// Replacement of Sytazo.Mcu: tells eighth-generation boards by their MCU and by their model name.
namespace Sytazo.Mcu;

/// <summary>
/// The product models of the eighth generation.
/// </summary>
public enum Generation8ProductModel
{
    Unknown,
}

public static class Generation8Helper
{
    /// <summary>
    /// Whether the MCU is the maker's and its release number is 8.x (bcdDevice 0x08xx).
    /// </summary>
    public static bool IsGeneration8Device(this UsbId usbId) => usbId.IsGenerationDevice(8);

    /// <summary>
    /// The product model a model name names, <see cref="Generation8ProductModel.Unknown"/> if none.
    /// </summary>
    public static Generation8ProductModel GetGeneration8ProductModel(string modelName) =>
        ProductModelName.Parse(modelName, Generation8ProductModel.Unknown);
}
