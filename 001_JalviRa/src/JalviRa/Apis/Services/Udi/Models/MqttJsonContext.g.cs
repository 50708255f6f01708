namespace JalviRa.Apis.Services.Udi.Models
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    [JsonSerializable(typeof(RegisterData))]
    [JsonSerializable(typeof(ApiData))]
    [JsonSerializable(typeof(ActionData))]
    [JsonSerializable(typeof(ParamsData))]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "8.0.12.21506")]
    internal class MqttJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// The default <see cref="JsonSerializerOptions"/> and rules that were used to generate this context.
        /// </summary>
        private static readonly JsonSerializerOptions s_defaultOptions = new();

        /// <summary>
        /// The source-generated options associated with this context.
        /// </summary>
        protected override JsonSerializerOptions? GeneratedSerializerOptions { get; } = s_defaultOptions;

        /// <summary>
        /// The default instance of the <see cref="MqttJsonContext"/> class.
        /// </summary>
        public static MqttJsonContext Default { get; } = new MqttJsonContext(new JsonSerializerOptions(s_defaultOptions));

        public MqttJsonContext() : base(null)
        {
        }

        public MqttJsonContext(JsonSerializerOptions options) : base(options)
        {
        }

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="bool"/>.
        /// </summary>
        public JsonTypeInfo<bool> Boolean
        {
            get => _Boolean ??= (JsonTypeInfo<bool>)Options.GetTypeInfo(typeof(bool));
        }

        private JsonTypeInfo<bool> Create_Boolean(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<bool>(options, out JsonTypeInfo<bool> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<bool>(options, JsonMetadataServices.BooleanConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static readonly JsonEncodedText PropName_enabled = JsonEncodedText.Encode("enabled");
        private static readonly JsonEncodedText PropName_permission = JsonEncodedText.Encode("permission");
        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::JalviRa.Apis.Services.Udi.Models.ActionData"/>.
        /// </summary>
        public JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ActionData> ActionData
        {
            get => _ActionData ??= (JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ActionData>)Options.GetTypeInfo(typeof(global::JalviRa.Apis.Services.Udi.Models.ActionData));
        }

        private JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ActionData> Create_ActionData(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::JalviRa.Apis.Services.Udi.Models.ActionData>(options, out JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ActionData> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::JalviRa.Apis.Services.Udi.Models.ActionData> objectInfo = new()
                {
                    ObjectCreator = () => new global::JalviRa.Apis.Services.Udi.Models.ActionData(),
                    PropertyMetadataInitializer = _ => ActionDataPropInit(options),
                    SerializeHandler = ActionDataSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::JalviRa.Apis.Services.Udi.Models.ActionData>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] ActionDataPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

            JsonPropertyInfoValues<bool> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalviRa.Apis.Services.Udi.Models.ActionData),
                Converter = null,
                Getter = static obj => ((global::JalviRa.Apis.Services.Udi.Models.ActionData)obj).Enabled,
                Setter = static (obj, value) => ((global::JalviRa.Apis.Services.Udi.Models.ActionData)obj).Enabled = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Enabled",
                JsonPropertyName = "enabled"
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info0);

            JsonPropertyInfoValues<int> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalviRa.Apis.Services.Udi.Models.ActionData),
                Converter = null,
                Getter = static obj => ((global::JalviRa.Apis.Services.Udi.Models.ActionData)obj).Permission,
                Setter = static (obj, value) => ((global::JalviRa.Apis.Services.Udi.Models.ActionData)obj).Permission = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Permission",
                JsonPropertyName = "permission"
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<int>(options, info1);

            return properties;
        }

        private void ActionDataSerializeHandler(Utf8JsonWriter writer, global::JalviRa.Apis.Services.Udi.Models.ActionData? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteBoolean(PropName_enabled, value.Enabled);
            writer.WriteNumber(PropName_permission, value.Permission);
            writer.WriteEndObject();
        }

        private static readonly JsonEncodedText PropName_get = JsonEncodedText.Encode("get");
        private static readonly JsonEncodedText PropName_link = JsonEncodedText.Encode("link");
        private static readonly JsonEncodedText PropName_notify = JsonEncodedText.Encode("notify");
        private static readonly JsonEncodedText PropName_set = JsonEncodedText.Encode("set");
        private static readonly JsonEncodedText PropName_topic = JsonEncodedText.Encode("topic");
        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::JalviRa.Apis.Services.Udi.Models.ApiData"/>.
        /// </summary>
        public JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ApiData> ApiData
        {
            get => _ApiData ??= (JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ApiData>)Options.GetTypeInfo(typeof(global::JalviRa.Apis.Services.Udi.Models.ApiData));
        }

        private JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ApiData> Create_ApiData(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::JalviRa.Apis.Services.Udi.Models.ApiData>(options, out JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ApiData> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::JalviRa.Apis.Services.Udi.Models.ApiData> objectInfo = new()
                {
                    ObjectCreator = () => new global::JalviRa.Apis.Services.Udi.Models.ApiData(),
                    PropertyMetadataInitializer = _ => ApiDataPropInit(options),
                    SerializeHandler = ApiDataSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::JalviRa.Apis.Services.Udi.Models.ApiData>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] ApiDataPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[5];

            JsonPropertyInfoValues<global::JalviRa.Apis.Services.Udi.Models.ActionData?> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalviRa.Apis.Services.Udi.Models.ApiData),
                Converter = null,
                Getter = static obj => ((global::JalviRa.Apis.Services.Udi.Models.ApiData)obj).Get,
                Setter = static (obj, value) => ((global::JalviRa.Apis.Services.Udi.Models.ApiData)obj).Get = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Get",
                JsonPropertyName = "get"
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::JalviRa.Apis.Services.Udi.Models.ActionData?>(options, info0);

            JsonPropertyInfoValues<string?> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalviRa.Apis.Services.Udi.Models.ApiData),
                Converter = null,
                Getter = static obj => ((global::JalviRa.Apis.Services.Udi.Models.ApiData)obj).Link,
                Setter = static (obj, value) => ((global::JalviRa.Apis.Services.Udi.Models.ApiData)obj).Link = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Link",
                JsonPropertyName = "link"
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info1);

            JsonPropertyInfoValues<global::JalviRa.Apis.Services.Udi.Models.ActionData?> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalviRa.Apis.Services.Udi.Models.ApiData),
                Converter = null,
                Getter = static obj => ((global::JalviRa.Apis.Services.Udi.Models.ApiData)obj).Notify,
                Setter = static (obj, value) => ((global::JalviRa.Apis.Services.Udi.Models.ApiData)obj).Notify = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Notify",
                JsonPropertyName = "notify"
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo<global::JalviRa.Apis.Services.Udi.Models.ActionData?>(options, info2);

            JsonPropertyInfoValues<global::JalviRa.Apis.Services.Udi.Models.ActionData?> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalviRa.Apis.Services.Udi.Models.ApiData),
                Converter = null,
                Getter = static obj => ((global::JalviRa.Apis.Services.Udi.Models.ApiData)obj).Set,
                Setter = static (obj, value) => ((global::JalviRa.Apis.Services.Udi.Models.ApiData)obj).Set = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Set",
                JsonPropertyName = "set"
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo<global::JalviRa.Apis.Services.Udi.Models.ActionData?>(options, info3);

            JsonPropertyInfoValues<string?> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalviRa.Apis.Services.Udi.Models.ApiData),
                Converter = null,
                Getter = static obj => ((global::JalviRa.Apis.Services.Udi.Models.ApiData)obj).Topic,
                Setter = static (obj, value) => ((global::JalviRa.Apis.Services.Udi.Models.ApiData)obj).Topic = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Topic",
                JsonPropertyName = "topic"
            };

            properties[4] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info4);

            return properties;
        }

        private void ApiDataSerializeHandler(Utf8JsonWriter writer, global::JalviRa.Apis.Services.Udi.Models.ApiData? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_get);
            ActionDataSerializeHandler(writer, value.Get);
            writer.WriteString(PropName_link, value.Link);
            writer.WritePropertyName(PropName_notify);
            ActionDataSerializeHandler(writer, value.Notify);
            writer.WritePropertyName(PropName_set);
            ActionDataSerializeHandler(writer, value.Set);
            writer.WriteString(PropName_topic, value.Topic);
            writer.WriteEndObject();
        }

        private static readonly JsonEncodedText PropName___timeout__ = JsonEncodedText.Encode("__timeout__");
        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::JalviRa.Apis.Services.Udi.Models.ParamsData"/>.
        /// </summary>
        public JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ParamsData> ParamsData
        {
            get => _ParamsData ??= (JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ParamsData>)Options.GetTypeInfo(typeof(global::JalviRa.Apis.Services.Udi.Models.ParamsData));
        }

        private JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ParamsData> Create_ParamsData(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::JalviRa.Apis.Services.Udi.Models.ParamsData>(options, out JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ParamsData> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::JalviRa.Apis.Services.Udi.Models.ParamsData> objectInfo = new()
                {
                    ObjectCreator = () => new global::JalviRa.Apis.Services.Udi.Models.ParamsData(),
                    PropertyMetadataInitializer = _ => ParamsDataPropInit(options),
                    SerializeHandler = ParamsDataSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::JalviRa.Apis.Services.Udi.Models.ParamsData>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] ParamsDataPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[1];

            JsonPropertyInfoValues<int> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalviRa.Apis.Services.Udi.Models.ParamsData),
                Converter = null,
                Getter = static obj => ((global::JalviRa.Apis.Services.Udi.Models.ParamsData)obj).Timeout,
                Setter = static (obj, value) => ((global::JalviRa.Apis.Services.Udi.Models.ParamsData)obj).Timeout = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Timeout",
                JsonPropertyName = "__timeout__"
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

            return properties;
        }

        private void ParamsDataSerializeHandler(Utf8JsonWriter writer, global::JalviRa.Apis.Services.Udi.Models.ParamsData? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteNumber(PropName___timeout__, value.Timeout);
            writer.WriteEndObject();
        }

        private static readonly JsonEncodedText PropName_apis = JsonEncodedText.Encode("apis");
        private static readonly JsonEncodedText PropName_group = JsonEncodedText.Encode("group");
        private static readonly JsonEncodedText PropName_version = JsonEncodedText.Encode("version");
        private static readonly JsonEncodedText PropName_serviceName = JsonEncodedText.Encode("serviceName");
        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::JalviRa.Apis.Services.Udi.Models.RegisterData"/>.
        /// </summary>
        public JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.RegisterData> RegisterData
        {
            get => _RegisterData ??= (JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.RegisterData>)Options.GetTypeInfo(typeof(global::JalviRa.Apis.Services.Udi.Models.RegisterData));
        }

        private JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.RegisterData> Create_RegisterData(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::JalviRa.Apis.Services.Udi.Models.RegisterData>(options, out JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.RegisterData> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::JalviRa.Apis.Services.Udi.Models.RegisterData> objectInfo = new()
                {
                    ObjectCreator = () => new global::JalviRa.Apis.Services.Udi.Models.RegisterData(),
                    PropertyMetadataInitializer = _ => RegisterDataPropInit(options),
                    SerializeHandler = RegisterDataSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::JalviRa.Apis.Services.Udi.Models.RegisterData>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] RegisterDataPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[4];

            JsonPropertyInfoValues<List<global::JalviRa.Apis.Services.Udi.Models.ApiData>?> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalviRa.Apis.Services.Udi.Models.RegisterData),
                Converter = null,
                Getter = static obj => ((global::JalviRa.Apis.Services.Udi.Models.RegisterData)obj).Apis,
                Setter = static (obj, value) => ((global::JalviRa.Apis.Services.Udi.Models.RegisterData)obj).Apis = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Apis",
                JsonPropertyName = "apis"
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<List<global::JalviRa.Apis.Services.Udi.Models.ApiData>?>(options, info0);

            JsonPropertyInfoValues<int> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalviRa.Apis.Services.Udi.Models.RegisterData),
                Converter = null,
                Getter = static obj => ((global::JalviRa.Apis.Services.Udi.Models.RegisterData)obj).Group,
                Setter = static (obj, value) => ((global::JalviRa.Apis.Services.Udi.Models.RegisterData)obj).Group = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Group",
                JsonPropertyName = "group"
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<int>(options, info1);

            JsonPropertyInfoValues<int> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalviRa.Apis.Services.Udi.Models.RegisterData),
                Converter = null,
                Getter = static obj => ((global::JalviRa.Apis.Services.Udi.Models.RegisterData)obj).Version,
                Setter = static (obj, value) => ((global::JalviRa.Apis.Services.Udi.Models.RegisterData)obj).Version = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Version",
                JsonPropertyName = "version"
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo<int>(options, info2);

            JsonPropertyInfoValues<string?> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::JalviRa.Apis.Services.Udi.Models.RegisterData),
                Converter = null,
                Getter = static obj => ((global::JalviRa.Apis.Services.Udi.Models.RegisterData)obj).ServiceName,
                Setter = static (obj, value) => ((global::JalviRa.Apis.Services.Udi.Models.RegisterData)obj).ServiceName = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ServiceName",
                JsonPropertyName = "serviceName"
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info3);

            return properties;
        }

        private void RegisterDataSerializeHandler(Utf8JsonWriter writer, global::JalviRa.Apis.Services.Udi.Models.RegisterData? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_apis);
            ListApiDataSerializeHandler(writer, value.Apis);
            writer.WriteNumber(PropName_group, value.Group);
            writer.WriteNumber(PropName_version, value.Version);
            writer.WriteString(PropName_serviceName, value.ServiceName);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="global::System.Collections.Generic.List{global::JalviRa.Apis.Services.Udi.Models.ApiData}"/>.
        /// </summary>
        public JsonTypeInfo<global::System.Collections.Generic.List<global::JalviRa.Apis.Services.Udi.Models.ApiData>> ListApiData
        {
            get => _ListApiData ??= (JsonTypeInfo<global::System.Collections.Generic.List<global::JalviRa.Apis.Services.Udi.Models.ApiData>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.List<global::JalviRa.Apis.Services.Udi.Models.ApiData>));
        }

        private JsonTypeInfo<global::System.Collections.Generic.List<global::JalviRa.Apis.Services.Udi.Models.ApiData>> Create_ListApiData(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.List<global::JalviRa.Apis.Services.Udi.Models.ApiData>>(options, out JsonTypeInfo<global::System.Collections.Generic.List<global::JalviRa.Apis.Services.Udi.Models.ApiData>> jsonTypeInfo))
            {
                JsonCollectionInfoValues<global::System.Collections.Generic.List<global::JalviRa.Apis.Services.Udi.Models.ApiData>> collectionInfo = new()
                {
                    ObjectCreator = () => new global::System.Collections.Generic.List<global::JalviRa.Apis.Services.Udi.Models.ApiData>(),
                    SerializeHandler = ListApiDataSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateListInfo<global::System.Collections.Generic.List<global::JalviRa.Apis.Services.Udi.Models.ApiData>, global::JalviRa.Apis.Services.Udi.Models.ApiData>(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private void ListApiDataSerializeHandler(Utf8JsonWriter writer, global::System.Collections.Generic.List<global::JalviRa.Apis.Services.Udi.Models.ApiData>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            for (int i = 0; i < value.Count; i++)
            {
                ApiDataSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="int"/>.
        /// </summary>
        public JsonTypeInfo<int> Int32
        {
            get => _Int32 ??= (JsonTypeInfo<int>)Options.GetTypeInfo(typeof(int));
        }

        private JsonTypeInfo<int> Create_Int32(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<int>(options, out JsonTypeInfo<int> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<int>(options, JsonMetadataServices.Int32Converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source-generated JSON serialization contract for <see cref="string"/>.
        /// </summary>
        public JsonTypeInfo<string> String
        {
            get => _String ??= (JsonTypeInfo<string>)Options.GetTypeInfo(typeof(string));
        }

        private JsonTypeInfo<string> Create_String(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<string>(options, out JsonTypeInfo<string> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<string>(options, JsonMetadataServices.StringConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        #region IJsonTypeInfoResolver implementation
        /// <inheritdoc cref="JsonSerializerContext.GetTypeInfo(Type)" />
        public override JsonTypeInfo? GetTypeInfo(Type type)
        {
            JsonTypeInfo? info;
            Options.TryGetTypeInfo(type, out info);
            return info;
        }

        JsonTypeInfo? IJsonTypeInfoResolver.GetTypeInfo(Type type, JsonSerializerOptions options)
        {
            if (type == typeof(bool))
            {
                return Create_Boolean(options);
            }

            if (type == typeof(global::JalviRa.Apis.Services.Udi.Models.ActionData))
            {
                return Create_ActionData(options);
            }

            if (type == typeof(global::JalviRa.Apis.Services.Udi.Models.ApiData))
            {
                return Create_ApiData(options);
            }

            if (type == typeof(global::JalviRa.Apis.Services.Udi.Models.ParamsData))
            {
                return Create_ParamsData(options);
            }

            if (type == typeof(global::JalviRa.Apis.Services.Udi.Models.RegisterData))
            {
                return Create_RegisterData(options);
            }

            if (type == typeof(global::System.Collections.Generic.List<global::JalviRa.Apis.Services.Udi.Models.ApiData>))
            {
                return Create_ListApiData(options);
            }

            if (type == typeof(int))
            {
                return Create_Int32(options);
            }

            if (type == typeof(string))
            {
                return Create_String(options);
            }

            return null;
        }
        #endregion

        private static bool TryGetTypeInfoForRuntimeCustomConverter<TJsonMetadataType>(JsonSerializerOptions options, out JsonTypeInfo<TJsonMetadataType> jsonTypeInfo)
        {
            JsonConverter? converter = GetRuntimeConverterForType(typeof(TJsonMetadataType), options);
            if (converter != null)
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<TJsonMetadataType>(options, converter);
                return true;
            }

            jsonTypeInfo = null;
            return false;
        }

        private static JsonConverter? GetRuntimeConverterForType(Type type, JsonSerializerOptions options)
        {
            for (int i = 0; i < options.Converters.Count; i++)
            {
                JsonConverter? converter = options.Converters[i];
                if (converter?.CanConvert(type) == true)
                {
                    return ExpandConverter(type, converter, options, validateCanConvert: false);
                }
            }

            return null;
        }

        private static JsonConverter ExpandConverter(Type type, JsonConverter converter, JsonSerializerOptions options, bool validateCanConvert = true)
        {
            if (validateCanConvert && !converter.CanConvert(type))
            {
                throw new InvalidOperationException(string.Format("The converter '{0}' is not compatible with the type '{1}'.", converter.GetType(), type));
            }

            if (converter is JsonConverterFactory factory)
            {
                converter = factory.CreateConverter(type, options)!;
                if (converter == null || converter is JsonConverterFactory)
                {
                    throw new InvalidOperationException(string.Format("The converter '{0}' cannot return null or a JsonConverterFactory instance.", factory.GetType()));
                }
            }

            return converter;
        }
        private JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ActionData>? _ActionData;
        private JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ApiData>? _ApiData;
        private JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.ParamsData>? _ParamsData;
        private JsonTypeInfo<global::JalviRa.Apis.Services.Udi.Models.RegisterData>? _RegisterData;
        private JsonTypeInfo<global::System.Collections.Generic.List<global::JalviRa.Apis.Services.Udi.Models.ApiData>>? _ListApiData;
        private JsonTypeInfo<int>? _Int32;
        private JsonTypeInfo<string>? _String;
        private JsonTypeInfo<bool>? _Boolean;
    }
}
