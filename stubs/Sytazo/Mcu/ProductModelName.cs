// Replacement of Sytazo.Mcu: reads generations and product models from what the board reports.
namespace Sytazo.Mcu;

internal static class ProductModelName
{
    /// <summary>
    /// Whether the MCU is the maker's and the major part of its BCD release number is
    /// <paramref name="generation"/>.
    /// </summary>
    internal static bool IsGenerationDevice(this UsbId usbId, int generation) =>
        usbId.Vid == McuHunter.VendorId && usbId.Revision >> 8 == generation;

    /// <summary>
    /// A model name names a product model when one of its words (split at '-', '_', '.' and
    /// spaces) is the model's name, in any case: "EG86-Flagship" names Flagship.
    /// </summary>
    internal static TModel Parse<TModel>(string modelName, TModel unknown) where TModel : struct, Enum
    {
        foreach (var word in modelName.Split(['-', '_', '.', ' '], StringSplitOptions.RemoveEmptyEntries))
        {
            foreach (var model in Enum.GetValues<TModel>())
            {
                if (!model.Equals(unknown) && string.Equals(model.ToString(), word, StringComparison.OrdinalIgnoreCase))
                {
                    return model;
                }
            }
        }

        return unknown;
    }
}
