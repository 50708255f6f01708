// Replacement of Sytazo.Cli: a parser for command lines in the "-Name value" style ("-ActionType Expand -Position Right").
namespace Sytazo.Cli;

/// <summary>
/// A parsed command line: its options in order, each with the words that follow it up to the next option.
/// </summary>
public class CommandLine
{
    private readonly IReadOnlyList<(string Name, string Value)> _options;

    private CommandLine(IReadOnlyList<(string Name, string Value)> options) => _options = options;

    /// <summary>
    /// Splits <paramref name="args"/> into options: a word starting with "-" or "--" names one, and the words after it
    /// up to the next option are its value, joined by spaces (empty when there are none). Words before the first option
    /// belong to no option and are ignored.
    /// </summary>
    public static CommandLine Parse(string[] args)
    {
        var options = new List<(string Name, string Value)>();
        string? name = null;
        var values = new List<string>();
        foreach (var arg in args)
        {
            if (arg.Length > 1 && arg[0] == '-')
            {
                if (name is not null)
                {
                    options.Add((name, string.Join(' ', values)));
                }

                name = arg.TrimStart('-');
                values.Clear();
            }
            else if (name is not null)
            {
                values.Add(arg);
            }
        }

        if (name is not null)
        {
            options.Add((name, string.Join(' ', values)));
        }

        return new CommandLine(options);
    }

    /// <summary>
    /// Hands each option, in order, to the match that <paramref name="parser"/> added for its name (names ignore case;
    /// options it has no match for are skipped), then returns the parser's result.
    /// </summary>
    public T As<T>(CommandLineOptionParser<T> parser)
    {
        foreach (var (name, value) in _options)
        {
            parser.Match(name, value);
        }

        return parser.GetResult();
    }
}

/// <summary>
/// Turns the options of a <see cref="CommandLine"/> into a <typeparamref name="T"/>: the subclass adds a match per
/// option name and sets how the result is made.
/// </summary>
public abstract class CommandLineOptionParser<T>
{
    private readonly Dictionary<string, Action<string>> _matches = new(StringComparer.OrdinalIgnoreCase);
    private Func<T>? _result;

    /// <summary>
    /// <paramref name="onValue"/> gets the value of each option named <paramref name="optionName"/>.
    /// </summary>
    protected void AddMatch(string optionName, Action<string> onValue) => _matches[optionName] = onValue;

    /// <summary>
    /// <paramref name="result"/> makes the result once every option has been matched.
    /// </summary>
    protected void SetResult(Func<T> result) => _result = result;

    internal void Match(string optionName, string value)
    {
        if (_matches.TryGetValue(optionName, out var onValue))
        {
            onValue(value);
        }
    }

    internal T GetResult() => _result is { } result
        ? result()
        : throw new InvalidOperationException($"{GetType().Name} did not call SetResult.");
}
