namespace JalviRa.Utils.IO;

/// <summary>
/// 表示文件夹覆盖写入的策略。
/// </summary>
public enum DirectoryOverwriteStrategy
{
    /// <summary>
    /// 不允许覆盖写入。
    /// </summary>
    DoNotOverwrite,
    /// <summary>
    /// 允许覆盖写入。
    /// 此模式下，会先尝试完全删除整个文件夹，然后再重新从空白创建文件夹。
    /// </summary>
    Overwrite,
    /// <summary>
    /// 允许以合并的模式，向指定文件夹覆盖写入。
    /// </summary>
    MergeOverwrite,
}
