/*
 * Declares twelve corner radius conversion choices: sides, single corners, excluded corners.
 */
namespace Sytazo.GurnetUi.Converters {
  public enum CornerRadiusConvertType {
    Left, 
    Right, 
    Top, 
    Bottom, 
    OnlyTopLeft, 
    OnlyTopRight, 
    OnlyBottomLeft, 
    OnlyBottomRight, 
    ExcludeTopLeft,
    ExcludeTopRight,
    /// <summary>
    /// Here bottom-right comes before bottom-left, unlike the Only group.
    /// </summary>
    ExcludeBottomRight,
    ExcludeBottomLeft,
  }
}
