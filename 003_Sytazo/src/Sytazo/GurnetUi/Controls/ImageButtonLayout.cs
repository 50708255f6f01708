namespace Sytazo.GurnetUi.Controls {
  /// <summary>
  /// Members take implicit values in declared order, so inserting one renumbers later members.
  /// </summary>
  public enum ImageButtonLayout {
    ImageUnderContent,
    ImageOnLeft,
    ImageOnRight,
    ImageOnBottom,
    ImageOnTop,
    // Other names of the same layouts, as 001 writes them; they take the values above.
    ImageOnly = ImageUnderContent,
    ImageTop = ImageOnTop
  }
}
