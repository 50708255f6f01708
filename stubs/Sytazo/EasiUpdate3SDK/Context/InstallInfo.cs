// Replacement of Sytazo.EasiUpdate3SDK: what an install request asks for.
namespace Sytazo.EasiUpdate3SDK.Context;

/// <summary>
/// Whom an update is installed for.
/// </summary>
public enum UpdateType
{
    CurrentUser,
}

/// <summary>
/// An install request: for whom, into which folder, and whether freeze (disk protection) software is left out.
/// </summary>
public class InstallInfo
{
    public UpdateType UpdateType { get; set; }

    public string? InstallPath { get; set; }

    public bool ExcludeFreeze { get; set; }
}
