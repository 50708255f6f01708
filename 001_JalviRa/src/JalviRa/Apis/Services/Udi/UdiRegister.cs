/*
 * Registers the residentsidebar service with a UDI broker over MQTT and relays requests to it.
 * When MQTT is enabled, the constructor records each API topic with its Get, Post and Notify flags
 * and then connects in the background. On connect, it subscribes to the register response topic
 * and publishes a register message listing every API. If that publish succeeds, it subscribes
 * under each Get or Post topic and raises SubscribeSucceed. Received messages go out through
 * RequestReceived, which callers answer with Response; callers push updates with Notify. A
 * disconnect clears both state flags.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.Apis.Services.Udi.Models;
using JalviRa.Apis.Services.Udi.Mqtt;
using static JalviRa.Apis.Esb;
using MQTTnet;

namespace JalviRa.Apis.Services.Udi;

public class UdiRegister
{
    private const string RegisterTopic = "v1/udi/service/register/residentsidebar";
    private const string RegisterResponseTopic = "v1/udi/service/register/residentsidebar/response";
    /// <summary>
    /// Becomes true only after every post-registration subscription finishes and is cleared on
    /// disconnect, so a late SubscribeSucceed handler runs at once only while that holds.
    /// </summary>
    private bool _isSubscribeSucceed;
    private bool _isMqttConnected;
    private event EventHandler? _subscribeSucceed;

    /// <summary>
    /// A handler added after subscription has finished runs at once, so late subscribers do not
    /// miss the signal. Only the added handler runs, so earlier handlers do not fire a second
    /// time.
    /// </summary>
    public event EventHandler? SubscribeSucceed
    {
        add
        {
            _subscribeSucceed += value;
            if (_isSubscribeSucceed)
            {
                value?.Invoke(this, EventArgs.Empty);
            }
        }
        remove
        {
            _subscribeSucceed -= value;
        }
    }
    private event EventHandler? _mqttConnected;

    /// <summary>
    /// A handler added while connected runs immediately, and only that handler runs, as with
    /// SubscribeSucceed.
    /// </summary>
    public event EventHandler? MqttConnected
    {
        add
        {
            _mqttConnected += value;
            if (_isMqttConnected)
            {
                value?.Invoke(this, EventArgs.Empty);
            }
        }
        remove
        {
            _mqttConnected -= value;
        }
    }
    
    private readonly Mqtt.MqttClient _mqttClient = new();
    private readonly List<RegisterApiInfo> _registerApiInfos = [];

    public UdiRegister()
    {
        // With MQTT switched off, nothing is registered and no connection is attempted, so neither
        // event ever fires.
        if (!ClientEdition.Current.FeatureSwitches.IsMqttAvailable) return;
        // Notify-only topics such as app/changed appear in the register payload but get no
        // subscription.
        RegisterApi("v1/residentsidebar/apps", RegisterTopicType.Get | RegisterTopicType.Notify);
        RegisterApi("v1/residentsidebar/app/icon", RegisterTopicType.Post);
        RegisterApi("v1/residentsidebar/app/start", RegisterTopicType.Post);
        RegisterApi("v1/residentsidebar/app/changed", RegisterTopicType.Notify);
        RegisterApi("v1/residentsidebar/tools", RegisterTopicType.Get | RegisterTopicType.Notify);
        RegisterApi("v1/residentsidebar/tools/detailed", RegisterTopicType.Post);
        Start();
    }

    private void RegisterApi(string topic, RegisterTopicType topicType)
    {
        _registerApiInfos.Add(new RegisterApiInfo
        {
            TopicType = topicType,
            Topic = topic
        });
    }

    private void Start()
    {
        // Handlers are attached before ConnectAsync so this connection's Connected event is
        // caught; the constructor does not wait for the connection.
        Task.Run(async () =>
        {
            _mqttClient.Connected += MqttClient_Connected;
            _mqttClient.Disconnected += MqttClient_OnDisconnected;
            _mqttClient.MessageReceived += MqttClient_MessageReceived;
            await _mqttClient.ConnectAsync();
        });
    }

    public event EventHandler<MqttApplicationMessageReceivedEventArgs>? RequestReceived;

    private void MqttClient_OnDisconnected(object? sender, EventArgs e)
    {
        _isMqttConnected = false;
        _isSubscribeSucceed = false;
    }

    public void Response(MqttApplicationMessageReceivedEventArgs requestInfo, string content)
    {
        // The reply goes, retained, to the response topic that the requester set on its own
        // message.
        var outgoingMessage = new MqttApplicationMessageBuilder()
            .WithRetainFlag(true)
            .WithTopic(requestInfo.ApplicationMessage.ResponseTopic)
            .WithPayload(content)
            .Build();
        _mqttClient.PublishAsync(outgoingMessage);
        // Replies on the icon topic are logged only when detailed logging is on in the debug
        // configuration.
        if (requestInfo.ApplicationMessage.Topic.Contains("v1/residentsidebar/app/icon") &&
            !Esb.AppConfigurator.Of<DebugConfiguration>().ShowDetailedLog) return;
        Log.Info($"[Mqtt] Response {requestInfo.ApplicationMessage.ResponseTopic} {content}");
    }

    public void Notify(string topic, string content)
    {
        Log.Info($"[Mqtt] Notify {topic} {content}");
        var outgoingMessage = new MqttApplicationMessageBuilder()
            .WithRetainFlag(true)
            .WithTopic(topic)
            .WithPayload(content)
            .Build();
        _mqttClient.PublishAsync(outgoingMessage);
    }

    private async void MqttClient_Connected(object? sender, EventArgs e)
    {
        _isMqttConnected = true;
        // Raised before registration and subscriptions, so at this point requests are not yet
        // being routed.
        _mqttConnected?.Invoke(this, EventArgs.Empty);
        Log.Info("[Mqtt] 连接成功");
        // Awaited before publishing, so the response topic is subscribed by the time the register
        // message goes out.
        await Subscribe(RegisterResponseTopic);
        var outgoingMessage = new MqttApplicationMessageBuilder()
            .WithRetainFlag(true)
            .WithTopic(RegisterTopic)
            .WithResponseTopic(RegisterResponseTopic)
            .WithPayload(GetRegisterPayload())
            .Build();
        var result = await _mqttClient.PublishAsync(outgoingMessage);
        // If the register publish fails, no API topics are subscribed and SubscribeSucceed is not
        // raised for this connection.
        if (result)
        {
            Log.Info($"[Mqtt] 发布注册Udi服务消息成功");
            var tasks = new List<Task>();
            foreach (var registerApiInfo in _registerApiInfos)
            {
                if (registerApiInfo.TopicType.HasFlag(RegisterTopicType.Get) ||
                    registerApiInfo.TopicType.HasFlag(RegisterTopicType.Post))
                {
                    // The + wildcard matches exactly one more level, so for
                    // v1/residentsidebar/apps it receives v1/residentsidebar/apps/x but not the
                    // bare topic or deeper paths.
                    tasks.Add(Subscribe($"{registerApiInfo.Topic}/+"));
                }
            }

            await Task.WhenAll(tasks);
            _subscribeSucceed?.Invoke(this, EventArgs.Empty);
            _isSubscribeSucceed = true;
        }
    }

    private string GetRegisterPayload()
    {
        // Each entry enables only the actions its flags set, each with the entry's Permission;
        // apps (Get | Notify) gets Get and Notify but no Set.
        var registerData = new RegisterData { Group = 1, Version = 2 };
        var apis = new List<ApiData>();
        foreach (var item in _registerApiInfos)
        {
            var apiData = new ApiData { Topic = item.Topic, };
            if (item.TopicType.HasFlag(RegisterTopicType.Get))
            {
                apiData.Get = new ActionData { Enabled = true, Permission = item.Permission };
            }

            if (item.TopicType.HasFlag(RegisterTopicType.Post))
            {
                apiData.Set = new ActionData { Enabled = true, Permission = item.Permission };
            }

            if (item.TopicType.HasFlag(RegisterTopicType.Notify))
            {
                apiData.Notify = new ActionData { Enabled = true, Permission = item.Permission };
            }

            apis.Add(apiData);
        }

        registerData.Apis = apis;
        return JsonSerializer.Serialize(registerData, MqttJsonContext.Default.RegisterData);
    }

    private async Task Subscribe(string topic)
    {
        await Task.Run(async () =>
        {
            var isSubscribed = await _mqttClient.SubscribeAsync(topic);
            // Retries every 100 ms with no limit until the subscribe call succeeds, and the caller
            // waits that long.
            while (!isSubscribed)
            {
                await Task.Delay(100);
                isSubscribed = await _mqttClient.SubscribeAsync(topic);
            }

            Log.Info($"[Mqtt] 订阅 {topic} 成功");
        });
    }

    private void MqttClient_MessageReceived(object? sender, MqttApplicationMessageReceivedEventArgs e)
    {
        var content = e.ApplicationMessage.ConvertPayloadToString();
        Log.Info($"[Mqtt] MessageReceived {e.ApplicationMessage.Topic} {content}");
        // The sender passed on is the MQTT client that raised the event, not this UdiRegister.
        RequestReceived?.Invoke(sender, e);
    }
}
