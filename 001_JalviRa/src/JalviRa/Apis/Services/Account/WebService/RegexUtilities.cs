using System.Text.RegularExpressions;

namespace JalviRa.Apis.Services.Account.WebService;

/// <summary>
/// 账号文本的格式检查。
/// </summary>
public static partial class RegexUtilities
{
    /// <summary>
    /// 是否为 11 位的手机号码（1 开头）。
    /// </summary>
    public static bool IsValidPhoneNumber(string text) => PhoneNumberRegex().IsMatch(text);

    /// <summary>
    /// 是否为邮箱地址。
    /// </summary>
    public static bool IsValidMail(string text) => MailRegex().IsMatch(text);

    [GeneratedRegex(@"^1\d{10}$")]
    private static partial Regex PhoneNumberRegex();

    [GeneratedRegex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$")]
    private static partial Regex MailRegex();
}
