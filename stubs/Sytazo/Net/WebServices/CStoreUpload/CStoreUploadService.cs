// Replacement of Sytazo.Net.WebServices.CStoreUpload (the maker's cloud-storage upload client): posts a file as
// multipart/form-data to the upload URL of a policy, with the policy's form fields and headers; the reply
// {"code":0,"data":{"fileKey","downloadUrl"}} says where the file is.
using System.Runtime.Serialization;
using Sytazo.Net.Http;

namespace Sytazo.Net.WebServices.CStoreUpload;

/// <summary>
/// The upload policies the storage service hands out (the "data" of its policy reply).
/// </summary>
public class FileUploadInfo
{
    public List<UploadPolicy> PolicyList { get; set; } = [];
}

/// <summary>
/// Where and how to upload one file.
/// </summary>
public class UploadPolicy
{
    public string UploadUrl { get; set; } = "";

    public Dictionary<string, string>? FormFields { get; set; }

    public Dictionary<string, string>? HeaderFields { get; set; }
}

/// <summary>
/// One upload: the policy's URL, form fields and headers.
/// </summary>
public class CStoreUploadFileRequest : HttpRequest
{
    public Dictionary<string, string>? FormFields { get; set; }

    public Dictionary<string, string>? HeaderFields { get; set; }
}

/// <summary>
/// The storage service's reply to an upload.
/// </summary>
[DataContract]
public class CStoreUploadFileResponse : JsonResponse
{
    [DataMember(Name = "code")]
    public int Code { get; set; } = -1;

    [DataMember(Name = "data")]
    public UploadedFile? Data { get; set; }

    public string FileKey => Data?.FileKey ?? "";

    public string DownloadUrl => Data?.DownloadUrl ?? "";

    public override bool IsSuccessBusiness => base.IsSuccessBusiness && Code == 0 && DownloadUrl.Length > 0;

    [DataContract]
    public class UploadedFile
    {
        [DataMember(Name = "fileKey")]
        public string? FileKey { get; set; }

        [DataMember(Name = "downloadUrl")]
        public string? DownloadUrl { get; set; }
    }
}

/// <summary>
/// Uploads files by policy.
/// </summary>
public class CStoreUploadService
{
    /// <summary>
    /// The file goes as the form part "file", after the policy's form fields.
    /// </summary>
    public async Task<CStoreUploadFileResponse> UploadFileAsync(string filePath, CStoreUploadFileRequest request)
    {
        var form = new MultipartFormDataContent();
        foreach (var (name, value) in request.FormFields ?? [])
        {
            form.Add(new StringContent(value), name);
        }
        form.Add(new ByteArrayContent(await File.ReadAllBytesAsync(filePath).ConfigureAwait(false)), "file", Path.GetFileName(filePath));
        var message = new HttpRequestMessage(HttpMethod.Post, request.Url) { Content = form };
        request.CopyHeadersTo(message);
        foreach (var (name, value) in request.HeaderFields ?? [])
        {
            message.Headers.TryAddWithoutValidation(name, value);
        }
        return await WebService.SendAsync<CStoreUploadFileResponse>(message).ConfigureAwait(false);
    }
}
