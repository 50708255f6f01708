/*
 * Submits user feedback to a remote feedback API. Submit uploads each picture to CStore and
 * fetches an access token with the app id and secret. It then builds a JSON form with title,
 * phone, device id, product id, version, platform, the picture list and, optionally, an uploaded
 * zip of logs, and posts it with the token. Any failure returns false: a failed picture upload, a
 * missing token, a non-success HTTP status, a nonzero response status, or an exception. Most of
 * these are logged. GetProductId throws on operating systems other than Windows and Linux, which
 * the public Submit catches as false.
 */
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Apis.Services.Foundation.CStore;
using JalviRa.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalviRa.Apis.Services.Feedback;

public class FeedbackService : IFeedbackService
{
    /// <summary>
    /// Built with the same number as CStoreAppId.
    /// </summary>
    private readonly CStoreService _cstoreService = new CStoreService(10344);

    private const string AppId = "YOUR_APP_ID";

    private const string AppSecret = "YOUR_APP_SECRET";

    private const string WindowsProductId = "YOUR_WINDOWS_PRODUCT_ID";

    private const string LinuxProductId = "YOUR_LINUX_PRODUCT_ID";

    private const int CStoreAppId = 10344; // 这是CStore查询所需要的appId，和反馈无关！

    private const string Customer = "contoso";

    /// <summary>
    /// 以当前应用的版本和要反馈的 <paramref name="content"/> 创建一个反馈上报请求。
    /// </summary>
    /// <returns><c>true</c> 表示提交成功</returns>
    public async Task<bool> Submit(string content, List<string> pictures, string tag, string phone, bool includeLog)
    {
        try
        {
            var downloadUrl = await UploadPictures(pictures);
            // UploadPictures stops at the first failed upload, so a shorter list means some
            // picture failed and nothing is sent.
            if (downloadUrl.Count != pictures.Count)
            {
                return false;
            }

            string tokenUrl =
                $"https://api.contoso.example/iac/app/access_token?appid={AppId}&secret={AppSecret}";
            var tokenResponse = await new HttpClient().GetStringAsync(tokenUrl);
            // The token is read from data.accessToken; any missing level yields null.
            var token = JObject.Parse(tokenResponse)["data"]?["accessToken"]?.Value<string>();
            if (token is null)
            {
                Log.Error("[FeedbackService] GetTokenError: " + tokenResponse);
                return false;
            }

            var options = new JObject();
            var titleAppend = "[contoso]";
            if (!string.IsNullOrEmpty(tag))
            {
                titleAppend += $"[{tag}]";
            }

            // Title is "[contoso]", then "[tag]" when a tag is given, then at most 16 characters
            // of content. Example: tag "UI" and content "Sidebar does not open" give
            // "[contoso][UI]Sidebar does not".
            if (content.Length >= 16)
            {
                titleAppend += content.Substring(0, 16);
            }
            else
            {
                titleAppend += content;
            }

            // An empty phone is sent as "0" rather than omitted.
            options["feedbackPersonPhone"] = string.IsNullOrEmpty(phone) ? "0" : phone;
            options["appId"] = SideBarProperties.Instance.DeviceIfpId.Value.ToString();
            options["appName"] = "ContosoUI";
            options["type"] = "YOUR_FEEDBACK_TYPE_ID";
            options["channel"] = 8;
            options["title"] = titleAppend;
            options["productId"] = GetProductId();
            options["content"] = content;
            options["version"] = FamilyBucketUtils.GetFamilyBucketVersion();
            options["platform"] = Environment.OSVersion.ToString();

            if (pictures.Count > 0)
            {
                var pics = new JArray();
                // downloadUrl[i] matches pictures[i] because uploads run in order and the count
                // check above passed.
                for (int i = 0; i < pictures.Count; i++)
                {
                    var pic = new JObject();
                    pic["name"] = Path.GetFileName(pictures[i]);
                    pic["url"] = downloadUrl[i];
                    pics.Add(pic);
                }

                // The picture list is sent as a JSON string, not as a nested array.
                options["picture"] = pics.ToString();
            }

            if (includeLog)
            {
                // A failed log upload yields an empty annex, but the feedback is still submitted.
                var result = await GetLogAttachmentInfo();
                options["annex"] = result;
            }

            return await Submit(options, token);
        }
        catch (Exception ex)
        {
            Log.Error("[FeedbackService] Submit error", ex);
            return false;
        }
    }

    private async Task<List<string>> UploadPictures(List<string> pictures)
    {
        // Returns the partial list at the first null result, so the caller can detect the failure
        // by count.
        List<string> downloadUrls = new List<string>(pictures.Count);
        foreach (var picture in pictures)
        {
            var result = await _cstoreService.Upload(picture);
            if (result is not null)
            {
                downloadUrls.Add(result.DownloadUrl);
            }
            else
            {
                return downloadUrls;
            }
        }

        return downloadUrls;
    }

    private async Task<bool> Submit(JObject content, string token)
    {
        string url = $"https://feedback.contoso.example/api/product/{GetProductId()}/feedback";

        // The token goes in an "access-token" header on a fresh client for this request.
        var httpClient = new HttpClient { DefaultRequestHeaders = { { "access-token", token } } };
        var response =
            await httpClient.PostAsync(url, new StringContent(content.ToString(), Encoding.UTF8, "application/json"));

        // A non-success status throws here, and the public Submit turns that into false.
        response.EnsureSuccessStatusCode();

        var responseContent = await response.Content.ReadAsStringAsync();
        var responseJson = JObject.Parse(responseContent);

        // Success only when status is the integer 0; a missing or different status is logged and
        // returns false.
        if (responseJson["status"]?.Value<int?>() is 0)
        {
            return true;
        }
        else
        {
            Log.Error("[FeedbackService] Submit error. response string: " + responseContent);
            return false;
        }
    }

    private async Task<string> GetLogAttachmentInfo()
    {
        try
        {
            var random = Guid.NewGuid();
            // A new GUID folder per call keeps Logs.zip from clashing with earlier attempts.
            string tempDir = Path.Combine(Path.GetTempPath(), random.ToString());
            Directory.CreateDirectory(tempDir);
            string logZip = Path.Combine(tempDir, "Logs.zip");
            {
                // The archive is scoped by this block so it is disposed, and the zip written out,
                // before the upload below reads the file.
                using var archive = ZipFile.Open(logZip, ZipArchiveMode.Create);

                var launcherLogFiles = GetLauncherLogs();
                foreach (var launcherLogFile in launcherLogFiles)
                {
                    // Entry paths are prefixed with "ContosoLauncher" or "JalviRa" so the two log
                    // sets sit in separate folders inside the zip.
                    archive.CreateEntryFromFile(launcherLogFile.originalPath, launcherLogFile.entryPath,
                        CompressionLevel.Fastest);
                }

                var jalviRaLogFiles = GetJalviRaLogs();
                foreach (var jalviRaLogFile in jalviRaLogFiles)
                {
                    archive.CreateEntryFromFile(jalviRaLogFile.originalPath, jalviRaLogFile.entryPath,
                        CompressionLevel.Fastest);
                }
            }

            var logZipResult = await _cstoreService.Upload(logZip);
            {
                if (logZipResult is not null)
                {
                    var logDownloadUrl = logZipResult.DownloadUrl;

                    var logAttachment = new JObject
                    {
                        ["name"] = "Logs.zip",
                        ["url"] = logDownloadUrl
                    };
                    // The attachment is a one-item JSON array serialized to a string.
                    return new JArray { logAttachment }.ToString();
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("[FeedbackService] GetLogAttachmentInfo Failed", ex);
        }

        // Empty string when zipping or uploading fails.
        return string.Empty;
    }

    private static (string originalPath, string entryPath)[] GetLauncherLogs()
    {
        // Only files directly in this folder are enumerated; subfolders are not included.
        string logsRootPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "Guangzhou Midaro Electronics", "ContosoLauncher", "launcher");

        var logsRootDir = new DirectoryInfo(logsRootPath);

        if (logsRootDir.Exists)
        {
            // Ordered newest first, so Take(4) keeps the four most recent launcher logs.
            var launcherLogs = logsRootDir.EnumerateFiles()
                .OrderByDescending(x => x.LastWriteTime)
                .Take(4)
                .Select(x => (originalPath: x.FullName, entryPath: Path.Combine("ContosoLauncher", Path.GetRelativePath(logsRootPath, x.FullName))))
                .ToArray();

            return launcherLogs;
        }

        return [];
    }

    private static (string originalPath, string entryPath)[] GetJalviRaLogs()
    {
        string logsRootPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Velsatec", "JalviRa", "Logs");

        var logsRootDir = new DirectoryInfo(logsRootPath);
        if (logsRootDir.Exists)
        {
            // Every top-level file in the log folder is included, with no count or age limit,
            // unlike the launcher logs.
            var jalviRaLogs = logsRootDir.EnumerateFiles()
                .Select(x => (originalPath: x.FullName, entryPath: Path.Combine("JalviRa", Path.GetRelativePath(logsRootPath, x.FullName))))
                .ToArray()
            ;

            return jalviRaLogs;
        }

        return [];
    }

    /// <summary>
    /// Chosen at runtime: Windows and Linux get their own ids, and any other OS throws
    /// PlatformNotSupportedException.
    /// </summary>
    public static string GetProductId()
    {
        if (OperatingSystem.IsWindows())
        {
            return WindowsProductId;
        }
        else if (OperatingSystem.IsLinux())
        {
            return LinuxProductId;
        }

        throw new PlatformNotSupportedException("Unsupported operating system for feedback submission.");
    }
}
