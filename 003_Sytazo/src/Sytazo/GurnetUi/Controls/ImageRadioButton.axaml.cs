using Avalonia.Controls;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// 和 <see cref="ImageButton"/> 区别：
///     <br/>
///     - <see cref="ImageButton"/> 使用的 Button 基类,点击过后取消活动状态
///     <br/>
///     - <see cref="ImageRadioButton"/> 使用的 RadioButton 基类,点击过后保持活动状态
/// </summary>
public partial class ImageRadioButton : ImageRadioButtonBase
{
}
