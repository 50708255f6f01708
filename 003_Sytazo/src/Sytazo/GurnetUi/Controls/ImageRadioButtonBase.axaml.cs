using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// 和 <see cref="ImageButtonBase"/> 区别：
///     <br/>
///     - <see cref="ImageButtonBase"/> 使用的 Button 基类,点击过后取消活动状态
///     <br/>
///     - <see cref="ImageRadioButtonBase"/> 使用的 RadioButton 基类,点击过后保持活动状态
/// </summary>
public abstract partial class ImageRadioButtonBase : RadioButton
{
}
