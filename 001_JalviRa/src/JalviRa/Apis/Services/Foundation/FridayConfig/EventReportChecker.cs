/*
 * Checks event property names. On the first bad one it logs the name with a stack trace, breaks
 * into an attached debugger and throws InvalidOperationException, so the false returns are never
 * reached.
 */
using DotNetCampus.Logging;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace JalviRa.Apis.Services.Foundation.FridayConfig;

class EventReportChecker
{
    public static bool CheckIsAnyInvalidPropertyName(IDictionary<string, object?> properties)
    {
        foreach (var key in properties.Keys)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                Throw($"属性名不可以为空");
                return false;
            }

            if (key.Trim().Length != key.Length)
            {
                Throw($"{key} 属性名前后不能有空格");
                return false;
            }

            // The name must start with a lowercase letter, contain an underscore with characters
            // on both sides, end in a lowercase letter or digit, and be at least five characters
            // long: app_name passes, while appname and App_name fail.
            if (!Regex.IsMatch(key, "^[a-z][_a-z0-9]+_[_a-z0-9]+[a-z0-9]$"))
            {
                Throw($"{key} 属性名必须只由小写字母，下划线，数字构成，且至少有两个单词。英文名和中文含义必须严格对应。");
                return false;
            }
        }

        return true;
    }

    private static void Throw(string message)
    {
        Log.Warn($"{message} \n {new StackTrace()}");
        if (Debugger.IsAttached)
        {
            Debugger.Break();
        }
        throw new InvalidOperationException(message);
    }
}
