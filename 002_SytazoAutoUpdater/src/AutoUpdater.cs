/*
 * Runs a check, download and install cycle for an app over a UdiClient. Each request posts the app
 * name and key to an OTA path, then waits for a reply that the client delivers to a handler
 * registered on that same path. A TaskCompletionSource per path, kept in one concurrent dictionary
 * per operation, links the handler to the waiting caller: the handler completes it and unregisters
 * itself, and the caller removes it once the wait ends. Install also listens on a progress path
 * and raises ProgressChanged. Post failures, timeouts and unparsable replies come back as a result
 * State rather than being thrown.
 */
using Sytazo.AutoUpdater.Log;
using Sytazo.AutoUpdater.Models;
using Sytazo.AutoUpdater.Udi;
using System.Collections.Concurrent;
using System.Text.Json.Serialization.Metadata;

namespace Sytazo.AutoUpdater
{
    public class AutoUpdater : IAutoUpdater
    {
        /// <summary>
        /// Default waits in seconds, used when the caller passes no timeout: 30 for a check, 5 * 60
        /// = 300 for a download and 10 * 60 = 600 for an install.
        /// </summary>
        private const int CheckUpdateDefaultTimeout = 30;
        private const int DownloadDefaultTimeout = 5 * 60;
        private const int InstallDefaultTimeout = 10 * 60;

        private readonly UdiClient _udiClient;
        /// <summary>
        /// Holds the pending request per OTA path, with one dictionary per operation. A key is
        /// present only from set-up until its wait ends, and a second caller for the same path in
        /// that window shares the entry instead of posting again.
        /// </summary>
        private readonly ConcurrentDictionary<string, TaskCompletionSource<UpdateInfo>> _checkUpdateTaskSources;
        private readonly ConcurrentDictionary<string, TaskCompletionSource<UpdateInfo>> _downloadTaskSources;
        private readonly ConcurrentDictionary<string, TaskCompletionSource<UpdateInfo>> _installTaskSources;

        /// <summary>
        /// Raised from the install progress handler once for each progress message that parses.
        /// </summary>
        public event EventHandler<ProgressData>? ProgressChanged;

        public AutoUpdater(string udiToken)
        {
            _udiClient = new UdiClient(udiToken);
            _checkUpdateTaskSources = new ConcurrentDictionary<string, TaskCompletionSource<UpdateInfo>>();
            _downloadTaskSources = new ConcurrentDictionary<string, TaskCompletionSource<UpdateInfo>>();
            _installTaskSources = new ConcurrentDictionary<string, TaskCompletionSource<UpdateInfo>>();
        }

        public async Task<CheckUpdateResult> CheckHasUpdateAsync(string appName, string appKey, TimeSpan? timeout = null)
        {
            // Example: appName "demo" gives the key and path "/v1/ota/canupdate/demo".
            var url = $"/v1/ota/canupdate/{appName}";
            if (!_checkUpdateTaskSources.TryGetValue(url, out var source))
            {
                // The source is created before the post, so a reply that comes at once finds it.
                source = new TaskCompletionSource<UpdateInfo>();
                // The update factory replaces any source that another caller added after the
                // TryGetValue above, so this call waits on the source it registered.
                _checkUpdateTaskSources.AddOrUpdate(url, source, (key, existingVal) => source);
                if (!await SubscribeAndPostAsync(url, appName, appKey, OnCheckUpdate))
                {
                    // Removing by key and value drops the entry only if it is still this source,
                    // so a newer source for the same path is left in place.
                    _checkUpdateTaskSources.TryRemove(KeyValuePair.Create(url, source));
                    return new CheckUpdateResult { State = GeneralState.Failed, Message = "SubscribeAndPostAsync Error" };
                }
            }

            try
            {
                // Default wait is 30 seconds.
                var data = await source.Task.WaitAsync(timeout ?? TimeSpan.FromSeconds(CheckUpdateDefaultTimeout));
                return new CheckUpdateResult
                {
                    State = GeneralState.Success,
                    HasUpdate = !string.IsNullOrEmpty(data?.NewVersion),
                    NewVersion = data?.NewVersion
                };
            }
            catch (TimeoutException)
            {
                // WaitAsync throws TimeoutException when the wait expires; the source is left
                // uncompleted and is removed in finally.
                return new CheckUpdateResult { State = GeneralState.Timeout };
            }
            catch (Exception e)
            {
                AutoUpdaterLogger.Error($"CheckHasUpdateAsync Error", e);
                // This catch also receives the DeserializeDataException the handler sets when a
                // reply cannot be parsed.
                return new CheckUpdateResult { State = GeneralState.Failed, Message = e.Message };
            }
            finally
            {
                // Removed however the wait ends, so the next call for the same app posts again.
                _checkUpdateTaskSources.TryRemove(KeyValuePair.Create(url, source));
            }

            // Runs when the client delivers a reply on this path. It completes whichever source is
            // registered at that moment, so a reply arriving after a timeout finds none and only
            // unregisters the handler.
            void OnCheckUpdate(string content)
            {
                // The source is looked up at reply time rather than captured.
                _checkUpdateTaskSources.TryGetValue(url, out var taskSource);
                // Parses the reply as a UdiEvent wrapper and passes only its Data on.
                if (TryDeserializeData(content, AutoUpdaterJsonContext.Default.UdiEventObjectUpdateInfo, out var udiEvent))
                {
                    taskSource?.TrySetResult(udiEvent.Data);
                }
                else
                {
                    taskSource?.SetException(new DeserializeDataException($"DeserializeData {content} to {nameof(UpdateInfo)} Error"));
                }
                // Unregistering after the first reply means each request handles a single reply on
                // this path.
                _udiClient.RemoveHandler(url, OnCheckUpdate);
            }
        }

        public async Task<DownloadResult> DownloadAsync(string appName, string appKey, TimeSpan? timeout = null)
        {
            var url = $"/v1/ota/download/{appName}";
            if (!_downloadTaskSources.TryGetValue(url, out var source))
            {
                source = new TaskCompletionSource<UpdateInfo>();
                _downloadTaskSources.AddOrUpdate(url, source, (key, existingVal) => source);
                if (!await SubscribeAndPostAsync(url, appName, appKey, OnDownload))
                {
                    _downloadTaskSources.TryRemove(KeyValuePair.Create(url, source));
                    return new DownloadResult { State = GeneralState.Failed, Message = "SubscribeAndPostAsync Error" };
                }
            }

            try
            {
                // Waits up to 300 seconds by default.
                var data = await source.Task.WaitAsync(timeout ?? TimeSpan.FromSeconds(DownloadDefaultTimeout));
                // Copies the file fields from the reply. Any field the reply lacks comes back
                // null, and all of them do if the data is null.
                return new DownloadResult
                {
                    State = GeneralState.Success,
                    NewVersion = data?.NewVersion,
                    DownloadUrl = data?.DownloadUrl,
                    FileMd5 = data?.FileMd5,
                    LocalFilePath = data?.LocalFilePath,
                    FileSize = data?.FileSize
                };
            }
            catch (TimeoutException)
            {
                return new DownloadResult { State = GeneralState.Timeout };
            }
            catch (Exception e)
            {
                AutoUpdaterLogger.Error($"CheckHasUpdateAsync Error", e);
                return new DownloadResult { State = GeneralState.Failed, Message = e.Message };
            }
            finally
            {
                _downloadTaskSources.TryRemove(KeyValuePair.Create(url, source));
            }

            // Handles download replies the same way the check handler does, using the download
            // dictionary and path.
            void OnDownload(string content)
            {
                _downloadTaskSources.TryGetValue(url, out var taskSource);
                if (TryDeserializeData(content, AutoUpdaterJsonContext.Default.UdiEventObjectUpdateInfo, out var udiEvent))
                {
                    taskSource?.TrySetResult(udiEvent.Data);
                }
                else
                {
                    taskSource?.SetException(new DeserializeDataException($"DeserializeData {content} to {nameof(UpdateInfo)} Error"));
                }
                _udiClient.RemoveHandler(url, OnDownload);
            }
        }

        public async Task<InstallResult> InstallAsync(string appName, string appKey, TimeSpan? timeout = null)
        {
            var url = $"/v1/ota/install/{appName}";
            if (!_installTaskSources.TryGetValue(url, out var source))
            {
                // The progress handler is registered before the install post, so progress sent
                // early still reaches it.
                _udiClient.AddHandler($"/v1/ota/progress/{appName}", OnProgress);
                source = new TaskCompletionSource<UpdateInfo>();
                _installTaskSources.AddOrUpdate(url, source, (key, existingVal) => source);
                if (!await SubscribeAndPostAsync(url, appName, appKey, OnInstall))
                {
                    _installTaskSources.TryRemove(KeyValuePair.Create(url, source));
                    return new InstallResult { State = GeneralState.Failed, Message = "SubscribeAndPostAsync Error" };
                }
            }

            try
            {
                // Waits up to 600 seconds by default.
                var data = await source.Task.WaitAsync(timeout ?? TimeSpan.FromSeconds(InstallDefaultTimeout));
                return new InstallResult
                {
                    State = GeneralState.Success,
                    NewVersion = data?.NewVersion,
                    DownloadUrl = data?.DownloadUrl,
                    FileMd5 = data?.FileMd5,
                    LocalFilePath = data?.LocalFilePath,
                    FileSize = data?.FileSize
                };
            }
            catch (TimeoutException)
            {
                return new InstallResult { State = GeneralState.Timeout };
            }
            catch (Exception e)
            {
                AutoUpdaterLogger.Error($"CheckHasUpdateAsync Error", e);
                return new InstallResult { State = GeneralState.Failed, Message = e.Message };
            }
            finally
            {
                _installTaskSources.TryRemove(KeyValuePair.Create(url, source));
            }

            void OnInstall(string content)
            {
                _installTaskSources.TryGetValue(url, out var taskSource);
                if (TryDeserializeData(content, AutoUpdaterJsonContext.Default.UdiEventObjectUpdateInfo, out var udiEvent))
                {
                    taskSource?.TrySetResult(udiEvent.Data);
                }
                else
                {
                    taskSource?.SetException(new DeserializeDataException($"DeserializeData {content} to {nameof(UpdateInfo)} Error"));
                }
                _udiClient.RemoveHandler(url, OnInstall);
                // The progress path is rebuilt from the last segment of the install path:
                // "/v1/ota/install/demo" gives "demo", so the handler on "/v1/ota/progress/demo"
                // is removed.
                _udiClient.RemoveHandler($"/v1/ota/progress/{url.Split('/').LastOrDefault()}", OnProgress);
            }

            void OnProgress(string content)
            {
                // Errors are logged and swallowed, so a bad progress message or a failing
                // subscriber never propagates out of this handler into the client.
                try
                {
                    if (TryDeserializeData(content, AutoUpdaterJsonContext.Default.ProgressInfo, out var progressInfo))
                    {
                        var progressData = new ProgressData
                        {
                            Progress = Convert.ToInt16(progressInfo.Progress),
                            State = Enum.Parse<ProgressState>(progressInfo.State ?? "2")
                        };
                        ProgressChanged?.Invoke(this, progressData);
                    }
                }
                catch (Exception e)
                {
                    AutoUpdaterLogger.Error($"OnProgress Error", e);
                }
            }
        }

        /// <summary>
        /// Registers the reply handler before posting, so a reply that arrives while the post is in
        /// flight is not lost. Any exception from either step is reported as false.
        /// </summary>
        private async Task<bool> SubscribeAndPostAsync(string url, string appName, string appKey, Action<string> callBack)
        {
            try
            {
                _udiClient.AddHandler(url, callBack);
                // The JSON body is built by interpolation: appName "demo" and appKey "k1" give
                // {"appName":"demo","appKey":"k1"}.
                await _udiClient.PostAsync(url, $"{{\"appName\":\"{appName}\",\"appKey\":\"{appKey}\"}}");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true with non-null data only when content is non-empty and deserializes to a
        /// non-null value. Empty content, a JSON null or a parse exception (which is logged) return
        /// false, with data set to default.
        /// </summary>
        private bool TryDeserializeData<T>(string content, JsonTypeInfo<T> dataType, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out T? data)
        {
            try
            {
                if (!string.IsNullOrEmpty(content))
                {
                    var result = System.Text.Json.JsonSerializer.Deserialize<T>(content, dataType);
                    if (result != null)
                    {
                        data = result;
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                AutoUpdaterLogger.Error($"DeserializeData to {typeof(T).Name} Error", e);
            }
            data = default!;
            return false;
        }
    }

    /// <summary>
    /// Set on a pending source when a reply cannot be parsed, and passed on as the Message of the
    /// operation's Failed result.
    /// </summary>
    public class DeserializeDataException : Exception
    {
        public DeserializeDataException(string message) : base(message) { }
    }
}
