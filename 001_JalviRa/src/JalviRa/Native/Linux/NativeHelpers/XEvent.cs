/*
 * Mirrors the native X event union: every member sits at offset 0, so type is read first to pick
 * which view is valid. ToString then prints that view's fields through reflection.
 */
using System;
using System.Runtime.InteropServices;

namespace JalviRa.Native.Linux.NativeHelpers;

[StructLayout(LayoutKind.Explicit)]
internal struct XEvent
{
    [FieldOffset(0)] internal XEventName type;
    [FieldOffset(0)] internal XClientMessageEvent ClientMessageEvent;
    [FieldOffset(0)] internal XConfigureEvent ConfigureEvent;
    /// <summary>
    /// Padding holds 24 pointer-sized fields, 192 bytes on 64-bit, so the struct is at least as
    /// large as any event that native code copies into it.
    /// </summary>
    [FieldOffset(0)] private Padding _padding; // 保证 XEvent 的长度

    public override string ToString()
    {
        switch (type)
        {
            case XEventName.ConfigureNotify:
                return ToString(ConfigureEvent);
            case XEventName.ClientMessage:
                return ToString(ClientMessageEvent);
        }
        return type.ToString();
    }

    /// <summary>
    /// Takes any object and lists all its instance and static fields, public or not, as name=value
    /// pairs joined by ", ", with &lt;null&gt; for null values. For example: Foo (a=1,
    /// b=&lt;null&gt;).
    /// </summary>
    public static string ToString(object ev)
    {
        var extra = string.Empty;
        var type = ev.GetType();
        var flags = System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic
                    | System.Reflection.BindingFlags.Instance
                    | System.Reflection.BindingFlags.Static;
        var fields = type.GetFields(flags);
        for (int i = 0; i < fields.Length; i++)
        {
            if (!string.IsNullOrEmpty(extra))
                extra += ", ";
            var val = fields[i].GetValue(ev);
            extra += fields[i].Name + "=" + (val is null ? "<null>" : val.ToString());
        }
        return type.Name + " (" + extra + ")";
    }

    private struct Padding
    {
        private nint
            _0,
            _1,
            _2,
            _3,
            _4,
            _5,
            _6,
            _7,
            _8,
            _9,
            _10,
            _11,
            _12,
            _13,
            _14,
            _15,
            _16,
            _17,
            _18,
            _19,
            _20,
            _21,
            _22,
            _23;
    }
}
