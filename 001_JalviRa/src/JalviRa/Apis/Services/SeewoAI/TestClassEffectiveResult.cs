/*
 * Result models for a class test, with an overall state and the targets it missed, mapped by
 * System.Text.Json names. Newtonsoft attributes would have no effect on these classes.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.SeewoAI
{
    /// <summary>
    /// Neither property has a default, so either stays null when the JSON omits that field.
    /// </summary>
    public class TestClassEffectiveResult
    {
        /// <summary>
        /// 授课状态
        /// 0 符合要求 1 部分未满足 2 不符合要求
        /// </summary>
        [JsonPropertyName("state")]
        public string State { get; set; }

        /// <summary>
        /// 授课未达标项
        /// </summary>

        [JsonPropertyName("unfinishedTargets")]
        public List<TestClassUnfinishedItem> UnfinishedTargets { get; set; }
    }

    /// <summary>
    /// Gives the reason why one named target was not met.
    /// </summary>
    public class TestClassUnfinishedItem
    {
        /// <summary>
        /// 项目名称
        /// </summary>
        [JsonPropertyName("name")]
        public string Name { get; set; }

        /// <summary>
        /// 未达标原因
        /// </summary>
        [JsonPropertyName("reason")]
        public string Reason { get; set; }
    }
}
