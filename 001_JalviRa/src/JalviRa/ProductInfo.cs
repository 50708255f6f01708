using System;

namespace JalviRa;

/// <summary>
/// Compile-time product constants; const values are baked into callers, so changing one needs a
/// rebuild of every assembly using it.
/// </summary>
static class ProductInfo
{
    /// <summary>
    /// Four-part version string; keep it parseable as a System.Version.
    /// </summary>
    public const string Version = "6.0.0.2270";

    public const string AssemblyName = "JalviRa";

    public const string Company = "Example Company";

    public const string Copyright = "Copyright © 2017-2025 Example Company, All Rights Reserved.";

    public const string CopyrightSlim = "Copyright © 2017-2025 Example Company.";

    public const string DisplayProductName = "示例侧边栏";

    public const string Product = "JalviRa";

    public const string ProductFamily = "Example";
}
