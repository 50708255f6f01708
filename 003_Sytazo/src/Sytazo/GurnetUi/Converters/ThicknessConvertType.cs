namespace Sytazo.GurnetUi.Converters {
  /// <summary>
  /// The sides of a Thickness that <see cref="PartialThicknessConverter"/> keeps; the others become 0.
  /// </summary>
  public enum ThicknessConvertType {
    OnlyLeft,
    OnlyTop,
    OnlyRight,
    OnlyBottom,
    LeftAndTop,
    LeftAndRight,
    LeftAndBottom,
    RightAndTop,
    RightAndBottom,
    TopAndBottom,
    ExcludeLeft,
    ExcludeTop,
    ExcludeRight,
    ExcludeBottom
  }
}
