/*
 * Parsed command-line options; Position defaults to Right, the others to null.
 */
namespace JalviRa.CommandLines;

public class Options
{
    public ActionType? ActionType { get; set;}
    public ExpandPosition Position { get; set;} = ExpandPosition.Right;
    public SettingPage? SettingPage { get; set; }
}
