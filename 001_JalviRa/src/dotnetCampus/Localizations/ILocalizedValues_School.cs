/*
 * Nests a one-string child interface under Tip beside the direct Bind string, so the tip text is
 * read as Tip.InstallVelsatecServiceFirst.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_School
{
    ILocalizedValues_School_Tip Tip { get; }
    LocalizedString Bind { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_School_Tip
{
    LocalizedString InstallVelsatecServiceFirst { get; }
}
