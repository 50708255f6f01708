/*
 * Uploads a local file to a storage backend. Upload first fetches upload policies over HTTP for
 * the app id given at construction. It then tries each policy in order through the shared upload
 * client and returns the key and download URL of the first upload the backend accepts. Every
 * failure path logs and ends in null, so callers get a result or null rather than an exception.
 */
using System.Runtime.CompilerServices;
using Sytazo.Net.Http;
using Sytazo.Net.WebServices.CStoreUpload;
using DotNetCampus.Logging;

namespace JalviRa.Apis.Services.Foundation.CStore;

public class CStoreService
{
    /// <summary>
    /// App id sent as a query parameter on every policy request.
    /// </summary>
    private readonly int _appId;

    public CStoreService(int appId)
    {
        _appId = appId;
    }

    /// <summary>
    /// 上传一个文件到后台。
    /// </summary>
    /// <param name="filePath">要上传的文件的本地路径。</param>
    /// <returns>表示上传到后台的结果。</returns>
    internal async Task<UploadResult?> Upload(string filePath)
    {
        try
        {
            var uploadPolicy = await GetUploadPolicy();
            if (uploadPolicy is not null)
            {
                // Policies are tried one after another, and a rejected response is logged before
                // the next is attempted. An empty list goes straight to the no-more-policy log and
                // null.
                foreach (var policy in uploadPolicy.PolicyList)
                {
                    var response = await cstoreUploadService.UploadFileAsync(filePath, new CStoreUploadFileRequest
                    {
                        FormFields = policy.FormFields,
                        HeaderFields = policy.HeaderFields,
                        Url = policy.UploadUrl
                    });

                    if (response.IsSuccessBusiness)
                    {
                        return new UploadResult(response.FileKey, response.DownloadUrl);
                    }

                    Log.Error($"[CStoreService] Upload Failed. Response: {response.Html}");
                }

                Log.Error("[CStoreService] Upload Failed. No more policy.");
            }
        }
        catch (Exception e)
        {
            Log.Error("[CStoreService] Upload Failed", e);
        }

        return null;
    }

    readonly CStoreUploadService cstoreUploadService = new();

    private async Task<FileUploadInfo?> GetUploadPolicy()
    {
        try
        {
            var client = new HttpClient();
            var response = await client.GetStringAsync($"https://cstore.example/cstore/api/v2/uploadPolicy?appId={_appId}");
            // Only the "data" member of the JSON reply is mapped to FileUploadInfo; a missing
            // member yields null, which Upload treats as having no policy.
            return Newtonsoft.Json.Linq.JObject.Parse(response)?["data"]?.ToObject<FileUploadInfo>();
        }
        catch (Exception e)
        {
            Log.Error("[CStoreService] GetUploadPolicy Failed", e);
        }

        return null;
    }
}

public class UploadResult
{
    public UploadResult(string fileKey, string downloadUrl)
    {
        FileKey = fileKey;
        DownloadUrl = downloadUrl;
    }

    public string FileKey { get; }
    public string DownloadUrl { get; }
}
