/*
 * Declares twelve shadow types: three sizes, each plain or suffixed R4, R8, R12.
 */
namespace Sytazo.GurnetUi.Controls {
  public enum PromptBoxShadowType {
    Small,
    SmallR4,
    SmallR8,
    SmallR12,
    Medium,
    MediumR4,
    MediumR8,
    MediumR12,
    Large,
    LargeR4,
    LargeR8,
    LargeR12
  }
}
