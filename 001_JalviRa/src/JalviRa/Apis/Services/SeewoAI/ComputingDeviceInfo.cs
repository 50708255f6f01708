/*
 * Plain data models for a computing device's basic information and for one installed software
 * item, mapped to JSON by Newtonsoft.Json property names. Every string property starts as an empty
 * string rather than null, and the numeric sizes default to 0 when the JSON leaves them out.
 */
using Newtonsoft.Json;

namespace JalviRa.Apis.Services.SeewoAI
{
    //计算单元设备基础信息
    public class ComputingDeviceInfo
    {
        /// <summary>
        /// 设备类型：
        /// standalone:计算单元
        /// builtin:内置
        /// </summary>
        [JsonProperty("device_type")]
        public string DeviceType { get; set; } = "";

        /// <summary>
        /// 计算单元序列号
        /// </summary>
        [JsonProperty("sn")]
        public string SN { get; set; } = "";

        /// <summary>
        /// 计算单元可用内存
        /// </summary>
        [JsonProperty("memory")]
        public long Memory { get; set; }

        /// <summary>
        /// 计算单元可用存储
        /// </summary>
        [JsonProperty("ssd_volume")]
        public long Storage { get; set; }

        /// <summary>
        /// 算力
        /// </summary>
        [JsonProperty("tops")]
        public string ComputationalPower { get; set; } = "";
    }

    /// <summary>
    /// Describes one application on the device. Each instance pairs a unique tag with its version
    /// and display name. The icon is carried as base64 text, not as decoded image bytes.
    /// </summary>
    public class ComputingDeviceSoftwareItem
    {
        /// <summary>
        /// 应用唯一标识
        /// </summary>
        [JsonProperty("tag")]
        public string Tag { get; set; } = "";

        /// <summary>
        /// 应用版本
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; } = "";

        /// <summary>
        /// 应用名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; } = "";

        /// <summary>
        /// 应用图标。base64
        /// </summary>
        [JsonProperty("icon")]
        public string Icon { get; set; } = "";
    }
}
