namespace Sytazo.GurnetUi.Controls {
  /// <summary>
  /// Members take implicit values in declared order, so inserting one renumbers later members.
  /// </summary>
  public enum ImageButtonLayout {
    ImageUnderContent,
    ImageOnLeft,
    ImageOnRight,
    ImageOnBottom,
    ImageOnTop
  }
}
