/*
 * Tracks IoT devices through a proxy on the local machine: it finds the proxy's protocol and port,
 * opens a web socket to it, and raises DeviceChanged with the current device list. Init starts a
 * background task that begins discovery; once a port is read, SetHost and SubscribeIotService run.
 * When the socket connects, the full list is pulled over HTTP, and pushed /iot_subs messages raise
 * the event directly. A disconnect raises an empty list and restarts discovery. The _isConnecting
 * flag, guarded by SynState, lets only one discovery loop run at a time.
 */
using Sytazo.Net.WebServices;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.DeviceInformation;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace JalviRa.Apis.Services.Web.LightIot;

public class LightIotService : WebService
{
    /// <summary>
    /// Static, so every instance shares this lock when testing and setting _isConnecting.
    /// </summary>
    private static readonly object SynState = new object();

    /// <summary>
    /// Stays -1 until TryGetProxyPort reads a port, so any address built earlier carries port -1.
    /// </summary>
    private int _seewoProxyHttpPort = -1;

    /// <summary>
    /// Used only for the HTTP address; it is replaced by the lower-cased protocol whenever a
    /// non-empty one is read.
    /// </summary>
    private string _seewoProxyProtocol = "https";

    /// <summary>
    /// Agent的Http地址
    /// </summary>
    private string SeewoProxyHttpUrl
    {
        get
        {
            var url = $"{_seewoProxyProtocol}://127.0.0.1:{_seewoProxyHttpPort}";
            Log.Info($"[Iot] 获取SeewoProxyHttpUrl为:{url}");
            return url;
        }
    }

    /// <summary>
    /// Current socket client; SubscribeIotService unhooks and disposes it before creating the next
    /// one.
    /// </summary>
    private WebSocketClient? _webSocket;

    /// <summary>
    /// Agent的Socket地址
    /// </summary>
    private string SeewoProxySocketUrl => $"wss://127.0.0.1:{_seewoProxyHttpPort}/light_iot";

    /// <summary>
    /// Source of both protocol and port; each discovery attempt reads it twice, once for each
    /// value.
    /// </summary>
    private readonly SchoolInfoManager _schoolInfoManager = new SchoolInfoManager();

    /// <summary>
    /// Raised with a whole list: the HTTP result on connect, the pushed list on /iot_subs, or an
    /// empty list on disconnect.
    /// </summary>
    public event EventHandler<List<DeviceInfo>>? DeviceChanged;

    /// <summary>
    /// Each call adds another certificate callback and starts another initialisation task.
    /// </summary>
    public void Init()
    {
        // 本机代理使用自签名证书，仅对本机地址放行证书校验
        ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, sslPolicyErrors) =>
            sslPolicyErrors == SslPolicyErrors.None || (sender as HttpWebRequest)?.RequestUri.IsLoopback == true;

        // 暂时先放在异步初始化内部，如果有调用依赖再修改代码
        Task.Run(async () =>
        {
            // Retries every 5 seconds until InitIotService returns without throwing; that method
            // only schedules discovery, so the wait for the proxy happens in GetProxyByLoop.
            var isInitSuccess = false;
            while (!isInitSuccess)
            {
                try
                {
                    InitIotService();
                    isInitSuccess = true;
                }
                catch (Exception ex)
                {
                    Log.Error($"InitIotService failed", ex);
                    await Task.Delay(5000);
                }
            }
        });
    }

    /// <summary>
    /// Builds its own request to the proxy rather than going through Host. It returns null if the
    /// body deserializes to null. It returns an empty list on a non-OK status, an empty body or any
    /// exception, including a reply whose data or device array is missing.
    /// </summary>
    public async Task<List<DeviceInfo>?> GetDeviceInfos()
    {
        HttpWebRequest? request = null;

        HttpWebResponse? httpWebResponse = null;

        try
        {
            var cookies = new CookieContainer();
            request = (HttpWebRequest)WebRequest.Create(SeewoProxyHttpUrl + "//api/v1/light_iot/thing_property_get/iot_subs");
            request.Method = "Get";
            request.CookieContainer = cookies;

            // The request itself is synchronous; only the body read is awaited.
            httpWebResponse = (HttpWebResponse)request.GetResponse();
            using Stream? myResponseStream = httpWebResponse.GetResponseStream();
            if (myResponseStream != null && httpWebResponse.StatusCode == HttpStatusCode.OK)
            {
                using StreamReader myStreamReader = new StreamReader(myResponseStream, System.Text.Encoding.UTF8);
                string oResponseXml = await myStreamReader.ReadToEndAsync();
                if (!string.IsNullOrEmpty(oResponseXml))
                {
                    Log.Info($"[Iot] 请求所有设备信息的返回:{oResponseXml}");
                    return oResponseXml.ToObject<GetDeviceInfosResponse>()?.Data.Devices.ToList();
                }
            }
        }
        catch (Exception e)
        {
            Log.Error($"请求设备列表发生异常:{e}");
        }
        finally
        {
            // Runs on every path, including the early return above, so the request and response
            // are released.
            request?.Abort();

            httpWebResponse?.Close();
        }
        return new();
    }

    /// <summary>
    /// 将初始化逻辑分成 同步 和 异步 方法调用
    /// 但目前研究发现外部调用不使用 await
    /// </summary>
    private void InitIotService()
    {
        // Runs once a port is known: it points Host at the proxy, then opens the socket.
        GetProxyByLoop(() =>
        {
            SetHost();
            SubscribeIotService();
        });
    }

    /// <summary>
    /// 获取code前缀 http或者https
    /// http是大陆以前一直使用的aaa和sts
    /// https是大陆调整标准满足gjb后使用的域名
    /// </summary>
    private void TryGetProxyProtocol()
    {
        // Only the protocol half of the tuple is used; an empty protocol keeps the previous value,
        // which starts as https.
        var (protocol, _) = _schoolInfoManager.ReadHttpsPort();
        if (!string.IsNullOrEmpty(protocol))
        {
            // refer to CustomContext  //proxy server使用的网络协议
            _seewoProxyProtocol = protocol.ToLowerInvariant();
            Log.Info($"[Iot] 获取到的访问类型为:{_seewoProxyProtocol}");
            return;
        }

        Log.Error("获取protocol失败");
    }

    /// <summary>
    /// 尝试获取代理iot接口的Http端口
    /// </summary>
    private bool TryGetProxyPort()
    {
        // A port equal to its default counts as not found, and the discovery loop then waits 3
        // seconds and retries.
        var (_, port) = _schoolInfoManager.ReadHttpsPort();

        if (port != default)
        {
            _seewoProxyHttpPort = port;
            Log.Info($"[Iot] 获取到的端口号为:{_seewoProxyHttpPort}");
            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置请求的域名
    /// </summary>
    private void SetHost()
    {
        // Called only after a port was read, so Host reflects the discovered protocol and port.
        Host = SeewoProxyHttpUrl;
    }

    /// <summary>
    /// 监听Iot服务，内部会开始initSocket
    /// </summary>
    private void SubscribeIotService()
    {
        // The old client is unhooked before disposal so its later events no longer reach these
        // handlers; the thread then blocks through a forced collection and 10 seconds before a new
        // client is made.
        if (_webSocket != null)
        {
            _webSocket.MessageReceived -= WebSocket_MessageReceived;
            _webSocket.ConnectionStatusChanged -= WebSocketOnConnectionStatusChanged;
            _webSocket.Dispose();

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Thread.Sleep(10000);
        }
        _webSocket = new WebSocketClient();
        _webSocket.MessageReceived += WebSocket_MessageReceived;
        _webSocket.ConnectionStatusChanged += WebSocketOnConnectionStatusChanged;
        // ConnectAsync is not awaited, so this method returns before the connection is
        // established.
        _webSocket.ConnectAsync(new Uri(SeewoProxySocketUrl), default);
    }

    /// <summary>
    /// Because this is an async void handler, the whole body sits in try/catch, so exceptions are
    /// logged rather than escaping.
    /// </summary>
    private async void WebSocketOnConnectionStatusChanged(object sender, bool connected)
    {
        try
        {
            if (connected)//收到服务正常连上Iot的通知
            {
                Log.Info($"[Iot] Iot服务正常连接上了,内部获取一下列表往上抛吧");
                // A null result raises nothing, while an empty list still raises the event.
                ThrowDeviceChanged(await GetDeviceInfos(), "WebSocket_Opened");
            }
            else
            {
                Log.Info($"[Iot] Iot服务正常断开了");
                // Subscribers get an empty list first, then discovery restarts; if a loop is
                // already running, GetProxyByLoop returns without starting another.
                ThrowDeviceChanged(new List<DeviceInfo>(), "WebSocket_Closed");
                GetProxyByLoop(() =>
                {
                    SetHost();
                    SubscribeIotService();
                });
            }
        }
        catch (Exception ex)
        {
            Log.Error($"WebSocketOnConnectionStatusChanged exception", ex);

        }
    }

    private void ThrowDeviceChanged(List<DeviceInfo>? deviceInfos, string logFlag = "")
    {
        // Null lists are skipped; exceptions thrown by subscribers are logged and swallowed, with
        // logFlag naming the trigger.
        if (deviceInfos == null)
        {
            return;
        }

        try
        {
            DeviceChanged?.Invoke(this, deviceInfos);
            Log.Error($"日志标志:{logFlag}，执行DeviceChanged事件成功");
        }
        catch (Exception ex)
        {
            Log.Error($"日志标志:{logFlag}，执行DeviceChanged事件失败:{ex}");
        }

    }

    /// <summary>
    /// 收到Iot服务的通知
    /// </summary>
    private void WebSocket_MessageReceived(object sender, string message)
    {
        Log.Info($"[Iot] 接收到消息为:{message}");
        if (string.IsNullOrEmpty(message))
        {
            return;
        }

        try
        {
            JObject jObject = JObject.Parse(message);
            // The url key is matched case-insensitively and its value exactly; non-object JSON and
            // other urls are ignored, and parse errors are logged.
            if (jObject.TryGetValue("url", StringComparison.InvariantCultureIgnoreCase, out var jToken))
            {
                var serviceUri = jToken.Value<string>();
                if (serviceUri == "/iot_subs")
                {
                    IotDeviceChanged(message);
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error($"解析Notify的信息出现异常:{ex}");
        }
    }

    /// <summary>
    /// Iot设备改变后的通知
    /// </summary>
    private void IotDeviceChanged(string message)
    {
        NotifyMessage<DeviceList>? notify = message.ToObject<NotifyMessage<DeviceList>>();
        if (notify != null)
        {
            try
            {
                // Fires only when data carries a device array, so an empty array still raises an
                // empty list.
                if (notify!.Data?.Devices != null)
                {
                    ThrowDeviceChanged(notify!.Data?.Devices.ToList(), nameof(IotDeviceChanged));
                }
            }
            catch (Exception ex)
            {
                Log.Error($"IotDeviceChanged出现异常:{ex}");
            }
        }
    }

    /// <summary>
    /// 代理服务器发现机制
    /// </summary>
    /// <param name="successAction"></param>
    private void GetProxyByLoop(Action successAction)
    {
        // The check and the set happen under the lock, so a caller arriving while a loop runs
        // returns at once, and its successAction is dropped.
        lock (SynState)
        {
            if (_isConnecting)
            {
                return;
            }
            _isConnecting = true;

            Task.Run(async () =>
            {
                // Polls every 3 seconds until a port is read; successAction then runs once on this
                // task, and an exception from it is logged, not retried.
                while (true)
                {
                    TryGetProxyProtocol();

                    if (TryGetProxyPort())
                    {
                        try
                        {
                            successAction();
                        }
                        catch (Exception ex)
                        {
                            Log.Info($"[Iot] 执行SuccessAction出现异常：{ex}");
                        }

                        break;
                    }

                    await Task.Delay(TimeSpan.FromSeconds(3d));
                }

                // Cleared under the same lock, so a later disconnect can start a fresh discovery.
                lock (SynState)
                {
                    _isConnecting = false;
                }
            });
        }
    }

    /// <summary>
    /// 是否正在寻找代理服务器
    /// </summary>
    private bool _isConnecting;
}
