namespace JalviRa.Apis.Services.Foundation;

/// <summary>
/// 按公司名和产品名存放的侧边栏文件夹：数据在本地应用数据文件夹（Windows 的 %LocalAppData%，Linux 的 XDG 数据文件夹）下，
/// 临时文件在系统临时文件夹下；构造时创建数据和临时文件夹。
/// </summary>
public class JalviRaPath : ISideBarPath
{
    /// <summary>
    /// 创建 <paramref name="company"/>/<paramref name="product"/> 的文件夹。
    /// </summary>
    public JalviRaPath(string company, string product)
    {
        ApplicationStartupPath = AppContext.BaseDirectory;
        ApplicationDataFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), company, product);
        UserDocumentsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), product);
        TempFolder = Path.Combine(Path.GetTempPath(), company, product);
        Directory.CreateDirectory(ApplicationDataFolder);
        Directory.CreateDirectory(TempFolder);
    }

    /// <inheritdoc />
    public string ApplicationStartupPath { get; }

    /// <inheritdoc />
    public string ApplicationDataFolder { get; }

    /// <inheritdoc />
    public string UserDocumentsFolder { get; }

    /// <inheritdoc />
    public string TempFolder { get; }
}
