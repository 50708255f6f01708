// Replacement of QRCoder's ImageSharp flavour (QRCode and QRCodeHelper drawing into a SixLabors.ImageSharp image), which
// no registry serves: written from the callers in 001 (FeedbackDialog, StatisticsQrCodeConverter). The module matrix
// and its PNG come from the served QRCoder package; this file is compiled into 001 (JalviRa.csproj), so its types are used instead
// of the package's System.Drawing ones of the same name (warning CS0436).
using SixLabors.ImageSharp;

namespace QRCoder;

/// <summary>
/// Draws a QR code into an ImageSharp image: dark modules black, light modules white, quiet zone included.
/// </summary>
public class QRCode : AbstractQRCode
{
    public QRCode(QRCodeData data) : base(data)
    {
    }

    /// <summary>
    /// An image of <paramref name="pixelsPerModule"/> × <paramref name="pixelsPerModule"/> pixels per module.
    /// </summary>
    public Image GetGraphic(int pixelsPerModule)
    {
        return Image.Load(new PngByteQRCode(QrCodeData).GetGraphic(pixelsPerModule));
    }
}

/// <summary>
/// One call from text to a QR code image.
/// </summary>
public static class QRCodeHelper
{
    /// <summary>
    /// The QR code of <paramref name="plainText"/> (error correction M, 20 pixels per module).
    /// </summary>
    public static Image GetQRCode(string plainText)
    {
        using var generator = new QRCodeGenerator();
        using var data = generator.CreateQrCode(plainText, QRCodeGenerator.ECCLevel.M);
        return new QRCode(data).GetGraphic(20);
    }
}
