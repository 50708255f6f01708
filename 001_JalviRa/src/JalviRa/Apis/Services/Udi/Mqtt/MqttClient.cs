/*
 * Wraps an MQTTnet client to connect over TLS to a broker taken from configuration, then publish,
 * subscribe and unsubscribe, passing the library's connect, disconnect and message callbacks on as
 * plain .NET events. The constructor wires the callbacks once, so every later connect or reconnect
 * reports through the same handlers. Connection state is shared between the handlers: a successful
 * connect resets the retry counter that each disconnect raises. Publish, subscribe and unsubscribe
 * are refused with false until a connection is up.
 */
using DotNetCampus.Logging;
using JalviRa.Apis.Services.EasiObservation;
using MQTTnet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace JalviRa.Apis.Services.Udi.Mqtt
{
    public class MqttClient
    {
        /// <summary>
        /// Consecutive reconnect attempts since the last successful connect; the disconnect handler
        /// stops retrying at 100.
        /// </summary>
        private int _reconnectCount = 0;
        private readonly IMqttClient _mqttClient = new MqttClientFactory().CreateMqttClient();
        /// <summary>
        /// Starts true so the first disconnect is logged even if no connect ever succeeded; after
        /// that, disconnects are logged only once per lost connection.
        /// </summary>
        private bool _hasConnected = true;

        private const string AppId = "ResidentSideBar";

      
        public MqttClient()
        {
            _mqttClient.ApplicationMessageReceivedAsync += HandleMessageReceived;
            _mqttClient.ConnectedAsync += ConnectHandler;
            _mqttClient.DisconnectedAsync += DisconnectHandler;
           
        }

        public bool IsConnected => _mqttClient?.IsConnected ?? false;

        public event EventHandler<MqttApplicationMessageReceivedEventArgs>? MessageReceived;
        public event EventHandler? Connected;
        public event EventHandler? Disconnected;

        public async Task<bool> ConnectAsync()
        {
            if (IsConnected)
            {
                return true;
            }

            // The client certificate is an embedded resource named from this type's namespace,
            // here "JalviRa.Apis.Services.Udi.Mqtt" + ".Mqtt.windows.pfx".
            var appDll = Assembly.GetExecutingAssembly();
            var opts = new MqttClientTlsOptions
            {
                SslProtocol = SslProtocols.Tls12,
                AllowUntrustedCertificates = true,
                UseTls = true,
                IgnoreCertificateRevocationErrors = true,
                IgnoreCertificateChainErrors = true,
                EncryptionPolicy = System.Net.Security.EncryptionPolicy.AllowNoEncryption,

                ClientCertificatesProvider = new DefaultMqttCertificatesProvider(
                    new List<X509Certificate> { new X509Certificate2(
                        GetByteArray(appDll.GetManifestResourceStream(
                            typeof(MqttClient).Namespace
                            + "." + "Mqtt.windows.pfx"))) }),

                CertificateValidationHandler = (MqttClientCertificateValidationEventArgs args) =>
                {
                    return true;
                }
            };

            // Uses MQTT 5, with the client id, user name and password all set to AppId.
            var options = new MqttClientOptionsBuilder()
                .WithProtocolVersion(MQTTnet.Formatter.MqttProtocolVersion.V500)
                .WithClientId(AppId)
                .WithEndPoint(IPEndPoint.Parse(Esb.AppConfigurator.Of<DebugConfiguration>().MqttBrokerEndPoint))
                .WithTlsOptions(
                   opts
                )
                .WithCredentials(AppId, AppId)
                .WithWillDelayInterval(0)
                .Build();

            // Connect errors are only logged; callers learn the outcome from IsConnected or the
            // Connected event.
            try
            {
                await _mqttClient
                    .ConnectAsync(options)
                    .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Log.Warn($"[MqttClient] Connect failed. ", e);
            }
            return true;
        }

        /// <summary>
        /// Runs after every successful connect or reconnect. It clears the retry budget and re-arms
        /// disconnect logging. Connected is raised with a null sender.
        /// </summary>
        Task ConnectHandler(MqttClientConnectedEventArgs args)
        {
            _reconnectCount = 0;
            _hasConnected = true;
            Log.Info($"[Mqtt] Connected {args.ConnectResult.ResultCode} {args.ConnectResult.ReasonString}");
            Connected?.Invoke(null, EventArgs.Empty);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Each disconnect waits 3 seconds, counts one attempt and reconnects with the options from
        /// the last ConnectAsync. After 100 disconnects with no connect in between, it stops
        /// trying.
        /// </summary>
        async Task DisconnectHandler(MqttClientDisconnectedEventArgs args)
        {
            if (_hasConnected)
            {
                Log.Info($"[Mqtt] Disconnected {args.Reason} {args.ReasonString} {args.Exception?.Message}");
                _hasConnected = false;
            }

            // Raised on every disconnect, including repeats during retries, unlike the log line
            // above.
            Disconnected?.Invoke(this, EventArgs.Empty);

            if (_reconnectCount >= 100)
            {
                Log.Info("[Mqtt] 重连超过100次没有成功，停止重连");
                return;
            }

            await Task.Delay(TimeSpan.FromSeconds(3));
            _reconnectCount++;
            await _mqttClient.ReconnectAsync();
        }

        public async Task<bool> PublishAsync(MqttApplicationMessage message)
        {
            if (!IsConnected)
            {
                return false;
            }

            try
            {
                // The broker's reason code is logged, but any completed publish returns true. Only
                // an exception gives false.
                var response = await _mqttClient
                    .PublishAsync(message);
                Log.Info($"[Mqtt] Publish {message.Topic} {response.ReasonCode} {response.ReasonString} ");
                return true;
            }
            catch (Exception e)
            {
                Log.Error($"[Mqtt] PublishAsync failed. {message.Topic}", e);
                return false;
            }
        }

        public async Task<bool> SubscribeAsync(string topic)
        {
            if (!IsConnected)
            {
                Log.Warn($"[Mqtt] SubscribeAsync failed. {topic}" + " 请在Mqtt连接成功后再操作");
                return false;
            }
            try
            {
                await _mqttClient
                    .SubscribeAsync(topic);
                return true;
            }
            catch (Exception e)
            {
                Log.Error($"[Mqtt] SubscribeAsync failed. {topic}", e);
                return false;
            }
        }

        public async Task<bool> Unsubscribe(string topic)
        {
            if (!IsConnected)
            {
                Log.Warn($"[Mqtt] Unsubscribe failed. {topic}" + " 请在Mqtt连接成功后再操作");
                return false;
            }
            try
            {
                await _mqttClient
                    .UnsubscribeAsync(topic);
                return true;
            }
            catch (Exception e)
            {
                Log.Error($"[Mqtt] Unsubscribe failed. {topic}", e);
                return false;
            }
        }

        /// <summary>
        /// Forwards each incoming message unchanged, with a null sender, on the library's callback
        /// thread.
        /// </summary>
        Task HandleMessageReceived(MqttApplicationMessageReceivedEventArgs args)
        {
            MessageReceived?.Invoke(null, args);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Takes ownership of the stream and disposes it. It sizes the buffer from Length, so the
        /// stream must be seekable, and reads it with a single Read call.
        /// </summary>
        byte[] GetByteArray(Stream stream)
        {
            using (stream)
            {
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
                return bytes;
            }
        }
    }
}
