/*
 * Parses command-line words with OptionsParser and checks that words no option claims are skipped.
 */
using JalviRa.CommandLines;
using Sytazo.Cli;

namespace JalviRa.Tests.Foundation;

/// <summary>
/// The words of a command line as CommandLinesHandler reads them.
/// </summary>
public class CommandLineTests
{
    private static Options Parse(params string[] args) => CommandLine.Parse(args).As(new OptionsParser());

    [Fact]
    public void WordsOfNoOptionOfTheParserAreIgnored()
    {
        // stray and -Verbose must be skipped without shifting the ActionType and Position pairs
        // after them.
        var options = Parse("stray", "-Verbose", "-ActionType", "Expand", "-Monitor", "2", "-Position", "Left");

        Assert.Equal((ActionType.Expand, ExpandPosition.Left, (SettingPage?)null),
            (options.ActionType, options.Position, options.SettingPage));
    }
}
