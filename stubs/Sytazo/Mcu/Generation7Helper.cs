// Replacement of Sytazo.Mcu: tells seventh-generation boards by their MCU and by their model name.
namespace Sytazo.Mcu;

/// <summary>
/// The product models of the seventh generation.
/// </summary>
public enum Generation7ProductModel
{
    Unknown,
    Future,
    Light,
    Flagship,
    Combat,
    CB,
    CCM7,
    PCM7,
}

public static class Generation7Helper
{
    /// <summary>
    /// Whether the MCU is the maker's and its release number is 7.x (bcdDevice 0x07xx).
    /// </summary>
    public static bool IsGeneration7Device(this UsbId usbId) => usbId.IsGenerationDevice(7);

    /// <summary>
    /// The product model a model name names, <see cref="Generation7ProductModel.Unknown"/> if none.
    /// </summary>
    public static Generation7ProductModel GetGeneration7ProductModel(string modelName) =>
        ProductModelName.Parse(modelName, Generation7ProductModel.Unknown);
}
