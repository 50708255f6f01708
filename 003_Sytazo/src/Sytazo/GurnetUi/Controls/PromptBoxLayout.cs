/*
 * Declares three prompt box layouts, numbered 0, 1 and 2 in order.
 */
namespace Sytazo.GurnetUi.Controls {
  public enum PromptBoxLayout {
    PrimaryAndSecondary,
    SecondaryAndPrimary,
    OnlyPrimary
  }
}
