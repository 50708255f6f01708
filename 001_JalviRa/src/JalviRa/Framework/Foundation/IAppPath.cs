#nullable enable

namespace JalviRa.Framework.Foundation;

/// <summary>
/// 表示应用向操作系统申请的各种文件夹。
/// </summary>
public interface IAppPath
{
    /// <summary>
    /// 应用程序启动路径
    /// </summary>
    string ApplicationStartupPath { get;}
    /// <summary>
    /// 应用程序数据文件夹
    /// </summary>
    string ApplicationDataFolder {get;}

    /// <summary>
    /// 应用程序用文档文件夹
    /// </summary>
    string UserDocumentsFolder { get; }

    /// <summary>
    /// 应用程序用临时文件夹
    /// </summary>
    string TempFolder { get;}
}
