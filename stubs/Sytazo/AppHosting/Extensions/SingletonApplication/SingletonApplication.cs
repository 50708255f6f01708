// Replacement of Sytazo.AppHosting.Extensions.SingletonApplication: one running instance per id across processes. The
// first process holds a named mutex and listens on a named pipe (a Unix domain socket on Linux); a later launch with the
// same id sends its command line through the pipe to the first one and exits.
using System.IO.Pipes;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using DotNetCampus.Logging;

namespace Sytazo.AppHosting.Extensions.SingletonApplication;

/// <summary>
/// An application that is told when another instance of it starts.
/// </summary>
public interface ISingletonApplication
{
    /// <summary>
    /// Called on the UI thread of the running instance with the command line of the instance that started and exited.
    /// </summary>
    void OnOtherInstanceStarting(OtherInstanceStartingInfo info);
}

/// <summary>
/// What a later instance passed on.
/// </summary>
public class OtherInstanceStartingInfo(IReadOnlyList<string> commandLineArgs)
{
    /// <summary>
    /// Its command-line arguments, without the program path.
    /// </summary>
    public IReadOnlyList<string> CommandLineArgs { get; } = commandLineArgs;
}

/// <summary>
/// The single-instance settings.
/// </summary>
public class SingletonApplicationOptions(string id)
{
    /// <summary>
    /// Instances with the same id (of the same user) are one application.
    /// </summary>
    public string Id { get; } = id;

    /// <summary>
    /// Whether the running instance activates its main window after <see cref="ISingletonApplication.OnOtherInstanceStarting"/>.
    /// </summary>
    public bool ActivateMainWindow { get; init; } = true;
}

public static class SingletonApplicationExtensions
{
    // Held for the life of the process: the mutex marks this process as the running instance.
    private static Mutex? _mutex;

    /// <summary>
    /// Makes this process the running instance of <paramref name="options"/>.Id, or, when another process already is,
    /// sends it this process's arguments and exits this process with code 0. The running instance hands each command
    /// line it receives to the application that <paramref name="getApp"/> returns at that time, on the UI thread.
    /// </summary>
    public static AppBuilder UseSingletonApplication<T>(this AppBuilder builder, SingletonApplicationOptions options,
        Func<T?> getApp) where T : class, ISingletonApplication
    {
        // One instance per user and desktop, as per Windows session: off Windows, one per X display across terminal
        // sessions (Global).
        var name = OperatingSystem.IsWindows() ? $"{options.Id}.{Environment.UserName}"
            : $"{options.Id}.{Environment.UserName}.{Environment.GetEnvironmentVariable("DISPLAY")}";
        var mutex = new Mutex(false, OperatingSystem.IsWindows() ? name : @"Global\" + name);
        bool isFirst;
        try
        {
            isFirst = mutex.WaitOne(0);
        }
        catch (AbandonedMutexException)
        {
            // The earlier instance ended without releasing it; this process owns it now.
            isFirst = true;
        }

        var args = Environment.GetCommandLineArgs().Skip(1).ToArray();
        if (!isFirst)
        {
            mutex.Dispose();
            SendToRunningInstance(name, args);
            Environment.Exit(0);
        }

        _mutex = mutex;
        // The UI thread's dispatcher exists once the application is set up.
        if (Application.Current is not null)
        {
            _ = ListenAsync(name, options, getApp);
            return builder;
        }

        return builder.AfterSetup(setUp => { _ = ListenAsync(name, options, getApp); });
    }

    private static void SendToRunningInstance(string name, string[] args)
    {
        try
        {
            using var client = new NamedPipeClientStream(".", name, PipeDirection.Out, PipeOptions.CurrentUserOnly);
            client.Connect(TimeSpan.FromSeconds(10));
            using var writer = new BinaryWriter(client);
            writer.Write(args.Length);
            foreach (var arg in args)
            {
                writer.Write(arg);
            }

            Log.Info($"[SingletonApplication] Another instance of {name} is running; passed on: {string.Join(' ', args)}");
        }
        catch (Exception ex) when (ex is IOException or TimeoutException)
        {
            Log.Warn($"[SingletonApplication] Another instance of {name} is running but did not take the arguments.", ex);
        }
    }

    private static async Task ListenAsync<T>(string name, SingletonApplicationOptions options, Func<T?> getApp)
        where T : class, ISingletonApplication
    {
        var server = NewServer(name);
        while (true)
        {
            string[] args;
            try
            {
                await server.WaitForConnectionAsync().ConfigureAwait(false);
                // The next server listens before this one closes: a launch that connects meanwhile is taken next.
                await using var connected = server;
                server = NewServer(name);
                args = await Task.Run(() =>
                {
                    using var reader = new BinaryReader(connected);
                    var result = new string[reader.ReadInt32()];
                    for (var i = 0; i < result.Length; i++)
                    {
                        result[i] = reader.ReadString();
                    }

                    return result;
                }).ConfigureAwait(false);
            }
            catch (IOException ex)
            {
                Log.Warn($"[SingletonApplication] Reading the arguments of another instance failed.", ex);
                continue;
            }

            Dispatcher.UIThread.Post(() =>
            {
                if (getApp() is not { } app)
                {
                    Log.Warn($"[SingletonApplication] No application to take: {string.Join(' ', args)}");
                    return;
                }

                app.OnOtherInstanceStarting(new OtherInstanceStartingInfo(args));
                if (options.ActivateMainWindow
                    && Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime { MainWindow: { } window })
                {
                    window.Activate();
                }
            });
        }
    }

    private static NamedPipeServerStream NewServer(string name) => new(name, PipeDirection.In,
        NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous | PipeOptions.CurrentUserOnly);
}
