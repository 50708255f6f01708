// Replacement of TabTip.Avalonia: on Windows, shows the touch keyboard (TabTip) when a text box
// gets the keyboard focus and hides it when the text box loses it; elsewhere it does nothing.
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Avalonia.Controls;
using Avalonia.Input;

namespace TabTip.Avalonia;

public static class TabTipManager
{
    private const string KeyboardWindowClass = "IPTip_Main_Window";
    private const uint WM_SYSCOMMAND = 0x0112;
    private const nint SC_CLOSE = 0xF060;

    /// <summary>
    /// Hooks the touch keyboard to every <see cref="TextBox"/> of the application.
    /// </summary>
    public static void Integrate()
    {
        if (OperatingSystem.IsWindows())
        {
            Hook();
        }
    }

    [SupportedOSPlatform("windows")]
    private static void Hook()
    {
        InputElement.GotFocusEvent.AddClassHandler<TextBox>((_, _) => Show());
        InputElement.LostFocusEvent.AddClassHandler<TextBox>((_, _) => Hide());
    }

    [SupportedOSPlatform("windows")]
    private static void Show()
    {
        var keyboard = FindWindowW(KeyboardWindowClass, null);
        if (keyboard != 0 && IsWindowVisible(keyboard))
        {
            return;
        }

        // A running TabTip is toggled through its COM interface; one that isn't running is started.
        if (keyboard != 0 && Type.GetTypeFromCLSID(new Guid("4ce576fa-83dc-4f88-951c-9d0782b4e376")) is { } tipType)
        {
            var tip = (ITipInvocation)Activator.CreateInstance(tipType)!;
            tip.Toggle(GetDesktopWindow());
            Marshal.ReleaseComObject(tip);
        }
        else
        {
            var tabTip = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles),
                "microsoft shared", "ink", "TabTip.exe");
            Process.Start(new ProcessStartInfo(tabTip) { UseShellExecute = true });
        }
    }

    private static void Hide()
    {
        var keyboard = FindWindowW(KeyboardWindowClass, null);
        if (keyboard != 0)
        {
            PostMessageW(keyboard, WM_SYSCOMMAND, SC_CLOSE, 0);
        }
    }

    [ComImport, Guid("37c994e7-432b-4834-a2f7-dce1f13b834b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface ITipInvocation
    {
        void Toggle(nint hwnd);
    }

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern nint FindWindowW(string lpClassName, string? lpWindowName);

    [DllImport("user32.dll")]
    private static extern bool IsWindowVisible(nint hWnd);

    [DllImport("user32.dll")]
    private static extern bool PostMessageW(nint hWnd, uint msg, nint wParam, nint lParam);

    [DllImport("user32.dll")]
    private static extern nint GetDesktopWindow();
}
