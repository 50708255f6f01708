/*
 * Routes the updater's log calls to one host-supplied ILogger that can be set only once. Until one
 * is set, every call is silently dropped.
 */
using System;

namespace Sytazo.AutoUpdater.Log;

/// <summary>
/// 日志接口
/// </summary>
public interface ILogger
{
    void Info(string message);

    void Warn(string message, Exception ex);

    void Error(string message, Exception ex);
}

/// <summary>
/// 日志代理
/// </summary>
public static class AutoUpdaterLogger
{
    private static ILogger _logger;

    public static void SetLogger(ILogger logger)
    {
        // Once a non-null logger is stored, any later call throws. Passing null leaves the logger
        // unset, so a later call still succeeds.
        if (_logger != null)
        {
            throw new InvalidOperationException("Logger has already set.");
        }

        _logger = logger;
    }

    internal static void Info(string str) => _logger?.Info(str);

    internal static void Warn(string str, Exception e = null) => _logger?.Warn(str, e);
    
    internal static void Error(string str, Exception e = null) => _logger?.Error(str, e);

    /// <summary>
    /// Formats the local time as [HH:mm:ss], e.g. [09:05:03].
    /// </summary>
    private static string GetTime()
    {
        var time = DateTime.Now;
        return $"[{time:HH:mm:ss}]";
    }
}
