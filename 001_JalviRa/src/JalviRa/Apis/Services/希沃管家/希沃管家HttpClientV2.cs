/*
 * Writes the timestamp's MD5 hex digits straight into reversed positions, so no separate reverse
 * pass is needed.
 */
using System.Security.Cryptography;
using System.Text;

namespace JalviRa.Apis.Services.希沃管家;

internal partial class 希沃管家HttpClientV2
{
    /// <summary>
    /// 签名所用的时间戳摘要：时间戳（UTF-8）的 MD5 写成小写十六进制，再整串倒序。
    /// </summary>
    private static string ReverseMd5(string timestamp)
    {
        var hash = MD5.HashData(Encoding.UTF8.GetBytes(timestamp));
        var chars = new char[hash.Length * 2];
        for (var i = 0; i < hash.Length; i++)
        {
            // For i = 0, the high nibble lands at index 31 and the low nibble at index 30.
            chars[^(2 * i + 1)] = GetValue(hash[i] >> 4);
            chars[^(2 * i + 2)] = GetValue(hash[i] & 0xF);
        }
        return new string(chars);
    }
}
