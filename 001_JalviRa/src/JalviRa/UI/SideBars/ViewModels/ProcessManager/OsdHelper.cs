/*
 * Opens an on-screen display. On Linux it launches an external command; on Windows it sends a
 * two-key chord whose keys depend on the UseCustomOsd switch. Other platforms do nothing.
 */
using System.Diagnostics;
using JalviRa.Native.Windows.NativeHelpers;

namespace JalviRa.UI.SideBars.ViewModels.ProcessManager;

public static class OsdHelper
{
    public static void OpenOsd()
    {
        if (OperatingSystem.IsLinux())
        {
            Process.Start("lastos-container", $"open seewo-lightapp-controller");
            return;
        }
        if (OperatingSystem.IsWindows())
        {
            if (ClientEdition.Current.FeatureSwitches.UseCustomOsd)
            {
                SimulateKeyboardInputs([0xA4, 0x7E]);

            }
            else
            {
                SimulateKeyboardInputs([0xA4, 0x7C]);
            }

        }
    }


    private static void SimulateKeyboardInputs(byte[] keys)
    {
        // Every key is pressed before any is released, so the keys are held down together; with
        // keybd_event, flag 0x0002 marks a key release.
        foreach (byte keyChar in keys)
        {
            Win32Util.keybd_event(keyChar, 0x00, 0, 0);
        }
        foreach (byte keyChar in keys)
        {
            Win32Util.keybd_event(keyChar, 0, 0x0002, 0);
        }
    }

}
