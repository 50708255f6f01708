namespace Sytazo.GurnetUi.Converters
{
    /// <summary>
    /// Value converter methods that convert a multi <see cref="object"/> values to other values.
    /// This is a static class.
    /// </summary>
    public static class MultiObjectConverters
    {
        /// <summary>
        /// Gets the <see cref="Avalonia.Data.Converters.IMultiValueConverter"/> that returns the first usable object.
        /// </summary>
        public static Avalonia.Data.Converters.IMultiValueConverter FirstUsableObject
            => new FirstUsableObjectMultiConverter();
    }
}
