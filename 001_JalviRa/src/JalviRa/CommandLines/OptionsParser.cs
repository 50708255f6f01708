/*
 * Builds Options from named arguments: each match parses its value with Enum.Parse, which throws
 * on an unrecognized value, and stores it on one Options object returned through SetResult.
 */
using Sytazo.Cli;

namespace JalviRa.CommandLines;

public class OptionsParser : CommandLineOptionParser<Options>
{
    public OptionsParser()
    {
        // All three match lambdas and the result factory capture this same object, so each parsed
        // value lands on the instance that is returned.
        var options = new Options();
        AddMatch("ActionType", value => options.ActionType = Enum.Parse<ActionType>(value));
        AddMatch("Position", value => options.Position = Enum.Parse<ExpandPosition>(value));
        AddMatch("SettingPage", value => options.SettingPage = Enum.Parse<SettingPage>(value));
        SetResult(() => options);
    }
}
