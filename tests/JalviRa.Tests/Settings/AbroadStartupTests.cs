using System.Text.Json;
using JalviRa.UI.Settings.Abroad.Pages;

namespace JalviRa.Tests.Settings;

/// <summary>
/// The overseas startup page: "auto start at boot" is autoLaunch in the launcher's miniLauncher.json. A file
/// with content is rewritten through JsonDocumentBuilder (the path is Windows-only in the page, the writer is not).
/// </summary>
public class AbroadStartupTests
{
    [Fact]
    public void TheBootSettingReplacesAutoLaunchAndKeepsTheRestOfTheFile()
    {
        var builder = new JsonDocumentBuilder(JsonSerializer.Deserialize<JsonElement>("""{"autoLaunch":false,"position":"left","size":3}"""));

        builder.SetProperty("autoLaunch", true);

        Assert.Equal("""{"autoLaunch":true,"position":"left","size":3}""", builder.Build());
    }
}
