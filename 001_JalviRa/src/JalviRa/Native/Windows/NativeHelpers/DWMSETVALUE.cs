/*
 * Gives named 0 and 1 values for Boolean DWM attribute arguments.
 */
namespace JalviRa.Native.Windows.NativeHelpers;

internal enum DWMSETVALUE
{
    FALSE = 0,
    TRUE = 1
}
