namespace System.Text.RegularExpressions.Generated
{
    using System;
    using System.Buffers;
    using System.Globalization;
    using System.Runtime.CompilerServices;

    /// <summary>Custom Regex-derived type with a Regex pattern hard-coded into the implementation.</summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Text.RegularExpressions.Generator", "8.0.12.21506")]
    [SkipLocalsInit]
    internal sealed class Regex_3 : Regex
    {
        private Regex_3()
        {
            pattern = "\"#[0-9A-Fa-f]{6}\"";
            roptions = RegexOptions.None;
            ValidateMatchTimeout(RegexHelpers.s_defaultTimeout);
            internalMatchTimeout = RegexHelpers.s_defaultTimeout;
            factory = new RunnerFactory();
            capsize = 1;
        }

        /// <summary>Cached, thread-safe singleton instance.</summary>
        internal static readonly Regex_3 Instance = new Regex_3();

        /// <summary>Provides a factory for creating <see cref="RegexRunner"/> instances to be used by <see cref="Regex"/>.</summary>
        private sealed class RunnerFactory : RegexRunnerFactory
        {
            protected override RegexRunner CreateInstance() => new Runner();

            /// <summary>Provides the runner that contains the custom logic implementing the specified regular expression.</summary>
            private sealed class Runner : RegexRunner
            {
                /// <summary>Scans the input for a match.</summary>
                protected override void Scan(global::System.ReadOnlySpan<char> inputSpan)
                {
                    while (TryFindNextPossibleStartingPosition(inputSpan))
                    {
                        if (TryMatchAtCurrentPosition(inputSpan) || runtextpos == inputSpan.Length) // Either a match was found, or there are no more positions to check.
                        {
                            break;
                        }
                        runtextpos++;
                        if (RegexHelpers.s_hasTimeout)
                        {
                            CheckTimeout();
                        }
                    }
                }

                /// <summary>Search <paramref name="inputSpan"/> starting from base.runtextpos for the next location a match could possibly start.</summary>
                /// <param name="inputSpan">The text being scanned by the regular expression.</param>
                /// <returns>true if a possible match was found; false if no more matches are possible.</returns>
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                private bool TryFindNextPossibleStartingPosition(global::System.ReadOnlySpan<char> inputSpan)
                {
                    // Any possible match is at least 9 characters.
                    int pos = runtextpos, end = inputSpan.Length - 9;

                    if (pos <= end)
                    {
                        int i = global::System.MemoryExtensions.IndexOf(inputSpan.Slice(pos), "\"#");
                        if (i >= 0)
                        {
                            base.runtextpos = pos + i;
                            return true;
                        }
                    }

                    runtextpos = inputSpan.Length;
                    return false;
                }

                /// <summary>Determine whether <paramref name="inputSpan"/> at base.runtextpos matches the regular expression.</summary>
                /// <param name="inputSpan">The text being scanned by the regular expression.</param>
                /// <returns>true if the regular expression matches at the current position; otherwise, false.</returns>
                private bool TryMatchAtCurrentPosition(global::System.ReadOnlySpan<char> inputSpan)
                {
                    int start = runtextpos;
                    int pos = start;

                    ReadOnlySpan<char> slice = inputSpan.Slice(pos);
                    if ((uint)slice.Length < 9 || !slice.StartsWith("\"#", StringComparison.OrdinalIgnoreCase) || !(char.IsAsciiHexDigit(slice[2])) || !(char.IsAsciiHexDigit(slice[3])) || !(char.IsAsciiHexDigit(slice[4])) || !(char.IsAsciiHexDigit(slice[5])) || !(char.IsAsciiHexDigit(slice[6])) || !(char.IsAsciiHexDigit(slice[7])) || slice[8] != '"')
                    {
                        return false;
                    }
                    pos += 9;

                    runtextpos = pos;
                    Capture(0, start, pos);
                    return true;

                }
            }
        }
    }

    /// <summary>Custom Regex-derived type with a Regex pattern hard-coded into the implementation.</summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Text.RegularExpressions.Generator", "8.0.12.21506")]
    [SkipLocalsInit]
    internal sealed class Regex_4 : Regex
    {
        private Regex_4()
        {
            pattern = """^[0-9]{11,11}$""";
            roptions = RegexOptions.None;
            ValidateMatchTimeout(RegexHelpers.s_defaultTimeout);
            internalMatchTimeout = RegexHelpers.s_defaultTimeout;
            factory = new RunnerFactory();
            capsize = 1;
        }

        /// <summary>Cached, thread-safe singleton instance.</summary>
        internal static readonly Regex_4 Instance = new Regex_4();

        /// <summary>Provides a factory for creating <see cref="RegexRunner"/> instances to be used by <see cref="Regex"/>.</summary>
        private sealed class RunnerFactory : RegexRunnerFactory
        {
            protected override RegexRunner CreateInstance() => new Runner();

            /// <summary>Provides the runner that contains the custom logic implementing the specified regular expression.</summary>
            private sealed class Runner : RegexRunner
            {
                /// <summary>Scans the input for a match.</summary>
                protected override void Scan(global::System.ReadOnlySpan<char> inputSpan)
                {
                    if (TryFindNextPossibleStartingPosition(inputSpan) &&
                        !TryMatchAtCurrentPosition(inputSpan))
                    {
                        runtextpos = inputSpan.Length;
                    }
                }

                /// <summary>Search <paramref name="inputSpan"/> starting from base.runtextpos for the next location a match could possibly start.</summary>
                /// <param name="inputSpan">The text being scanned by the regular expression.</param>
                /// <returns>true if a possible match was found; false if no more matches are possible.</returns>
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                private bool TryFindNextPossibleStartingPosition(global::System.ReadOnlySpan<char> inputSpan)
                {
                    // Any possible match is at least 11 characters.
                    int pos = runtextpos;
                    if (pos <= inputSpan.Length - 11 &&
                        pos == 0)
                    {
                        return true;
                    }

                    runtextpos = inputSpan.Length;
                    return false;
                }

                /// <summary>Determine whether <paramref name="inputSpan"/> at base.runtextpos matches the regular expression.</summary>
                /// <param name="inputSpan">The text being scanned by the regular expression.</param>
                /// <returns>true if the regular expression matches at the current position; otherwise, false.</returns>
                private bool TryMatchAtCurrentPosition(global::System.ReadOnlySpan<char> inputSpan)
                {
                    int start = runtextpos;
                    int pos = start;

                    ReadOnlySpan<char> slice = inputSpan.Slice(pos);
                    if (pos != 0)
                    {
                        return false;
                    }
                    if ((uint)slice.Length < 11 || !(char.IsAsciiDigit(slice[0])) || !(char.IsAsciiDigit(slice[1])) || !(char.IsAsciiDigit(slice[2])) || !(char.IsAsciiDigit(slice[3])) || !(char.IsAsciiDigit(slice[4])) || !(char.IsAsciiDigit(slice[5])) || !(char.IsAsciiDigit(slice[6])) || !(char.IsAsciiDigit(slice[7])) || !(char.IsAsciiDigit(slice[8])) || !(char.IsAsciiDigit(slice[9])) || !(char.IsAsciiDigit(slice[10])))
                    {
                        return false;
                    }
                    // Match if at the end of the string or if before an ending newline.
                    if (12 < slice.Length || (11 < slice.Length && slice[11] != '\n'))
                    {
                        return false;
                    }
                    pos += 11;

                    runtextpos = pos;
                    Capture(0, start, pos);
                    return true;

                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Text.RegularExpressions.Generator", "8.0.12.21506")]
    internal static class RegexHelpers
    {
        /// <summary>Default timeout value set in <see cref="AppContext"/>, or <see cref="Regex.InfiniteMatchTimeout"/> if none was set.</summary>
        internal static readonly TimeSpan s_defaultTimeout = AppContext.GetData("REGEX_DEFAULT_MATCH_TIMEOUT") is TimeSpan timeout ? timeout : Regex.InfiniteMatchTimeout;
        /// <summary><see langword="true"/> if <see cref="s_defaultTimeout"/> is non-infinite.</summary>
        internal static readonly bool s_hasTimeout = s_defaultTimeout != Regex.InfiniteMatchTimeout;
        internal static readonly SearchValues<char> s_asciiHexDigitsLower = SearchValues.Create("0123456789abcdef");

        /// <summary>Unicode categories whose characters count as word characters.</summary>
        private const int WordCategoriesMask =
            1 << (int)UnicodeCategory.UppercaseLetter |
            1 << (int)UnicodeCategory.LowercaseLetter |
            1 << (int)UnicodeCategory.TitlecaseLetter |
            1 << (int)UnicodeCategory.ModifierLetter |
            1 << (int)UnicodeCategory.OtherLetter |
            1 << (int)UnicodeCategory.NonSpacingMark |
            1 << (int)UnicodeCategory.DecimalDigitNumber |
            1 << (int)UnicodeCategory.ConnectorPunctuation;

        /// <summary>Gets whether the specified index follows a word boundary based on <see cref="IsWordChar"/>.</summary>
        /// <param name="inputSpan">The span being scanned.</param>
        /// <param name="index">The index to analyze.</param>
        /// <returns>true if <paramref name="index"/> follows a word boundary; otherwise, false.</returns>
        /// <remarks>
        /// The semantics are similar to \b in a standard regex.  This method assumes the index is not in the middle of the CR/LF sequence.
        /// This is typically used when an expression is constructed such that a word boundary exists at a certain position, but the exact
        /// test for a word boundary can't be expressed easily in a regex.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static bool IsBoundary(global::System.ReadOnlySpan<char> inputSpan, int index)
        {
            bool leftIsWord = (unchecked((uint)(index - 1)) < (uint)inputSpan.Length) && IsBoundaryWordChar(inputSpan[index - 1]);
            bool rightIsWord = (unchecked((uint)index) < (uint)inputSpan.Length) && IsBoundaryWordChar(inputSpan[index]);
            return leftIsWord != rightIsWord;

            // ZWJ and ZWNJ affect word boundaries, so we need to treat them as boundary characters.
            static bool IsBoundaryWordChar(char ch) => IsWordChar(ch) || ch is '\u200C' or '\u200D';
        }

        /// <summary>Gets whether the specified character is in the w word class.</summary>
        /// <param name="ch">The character to analyze.</param>
        /// <returns>true if the character is a word character; otherwise, false.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static bool IsWordChar(char ch)
        {
            // The generator's bit tracking doesn't have a way to represent the kind of
            // ASCII-optimized set notation generated, so we represent it explicitly instead.
            ReadOnlySpan<byte> ascii =
            [
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xff, 0x03, 0xfe, 0xff, 0xff, 0x87, 0xfe, 0xff, 0xff, 0x07,
            ];

            // ASCII: '0' - '9' || 'A' - 'Z' || 'a' - 'z' || ch == '_'

            int chDiv8 = ch >> 3;
            return chDiv8 < ascii.Length ?
                (ascii[chDiv8] & (1 << (ch & 0x7))) != 0 :
                (WordCategoriesMask & (1 << (int)CharUnicodeInfo.GetUnicodeCategory(ch))) != 0;
        }

        /// <summary>Pops two values from the end of the backtracking stack.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void StackPop(int[] stack, ref int pos, out int arg0, out int arg1)
        {
            arg0 = stack[--pos];
            arg1 = stack[--pos];
        }

        /// <summary>Pushes a value onto the backtracking stack.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void StackPush(ref int[] stack, ref int pos, int arg0)
        {
            int[] s = stack;
            int p = pos;
            if ((uint)p < (uint)s.Length)
            {
                s[p] = arg0;
                pos = p + 1;
            }
            else
            {
                // As with the slow path for StackPush(9 args) in RegexRunner.cs, this is more code than may be at first apparent.
                // It resizes the stack, which in this mode of code generation means allocating a new array, which means
                // zero initializing the array, which means at least one additional loop in addition to the copy that
                // happens to resize it.  There's also some "fun" due to the stack being a ref parameter.
                // Unfortunately, there's no simpler / cheaper way to achieve the same result.
                Resize(ref stack, ref pos, arg0);

                // Workaround for https://github.com/dotnet/runtime/issues/72004
                [MethodImpl(MethodImplOptions.NoInlining)]
                static void Resize(ref int[] stack, ref int pos, int arg0)
                {
                    Array.Resize(ref stack, pos * 2);
                    StackPush(ref stack, ref pos, arg0);
                }
            }
        }

        /// <summary>Pushes two values onto the backtracking stack.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void StackPush(ref int[] stack, ref int pos, int arg0, int arg1)
        {
            int[] s = stack;
            int p = pos;
            if ((uint)(p + 1) < (uint)s.Length)
            {
                s[p] = arg0;
                s[p + 1] = arg1;
                pos = p + 2;
            }
            else
            {
                // As with the slow path for StackPush(9 args) in RegexRunner.cs, this is more code than may be at first apparent.
                // It resizes the stack, which in this mode of code generation means allocating a new array, which means
                // zero initializing the array, which means at least one additional loop in addition to the copy that
                // happens to resize it.  There's also some "fun" due to the stack being a ref parameter.
                // Unfortunately, there's no simpler / cheaper way to achieve the same result.
                Resize(ref stack, ref pos, arg0, arg1);

                // Workaround for https://github.com/dotnet/runtime/issues/72004
                [MethodImpl(MethodImplOptions.NoInlining)]
                static void Resize(ref int[] stack, ref int pos, int arg0, int arg1)
                {
                    Array.Resize(ref stack, (pos + 1) * 2);
                    StackPush(ref stack, ref pos, arg0, arg1);
                }
            }
        }
    }
}
