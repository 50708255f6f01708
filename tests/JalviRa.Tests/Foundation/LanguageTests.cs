using System.ComponentModel;
using JalviRa.Localizations;
using JalviRa.Tests.Support;

namespace JalviRa.Tests.Foundation;

/// <summary>
/// Lang.Current, which the views bind to, follows Lang.SetCurrent.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class LanguageTests
{
    [Fact]
    public async Task SwitchingTheLanguageChangesTheTextsAndTellsTheViews()
    {
        var original = Lang.Current.IetfLanguageTag;
        await Lang.SetCurrent("zh-CN");
        var menu = Lang.Current.Settings.Menu;
        var changed = new List<string?>();
        ((INotifyPropertyChanged)menu).PropertyChanged += (_, e) => changed.Add(e.PropertyName);
        Assert.Equal("关于", (string)menu.About);

        await Lang.SetCurrent("en-US");

        Assert.Equal("About", (string)menu.About);
        Assert.Contains(nameof(menu.About), changed);
        // A text the English table lacks comes from the default language.
        Assert.Equal((string)Lang.Default.SideBarSettings.Activete.ClassObservation,
            (string)Lang.Current.SideBarSettings.Activete.ClassObservation);
        await Lang.SetCurrent(original);
    }
}
