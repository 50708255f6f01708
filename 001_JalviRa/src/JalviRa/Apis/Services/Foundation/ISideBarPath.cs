using JalviRa.Framework.Foundation;

namespace JalviRa.Apis.Services.Foundation;

/// <summary>
/// 侧边栏向操作系统申请的各种文件夹。
/// </summary>
public interface ISideBarPath : IAppPath
{
}
