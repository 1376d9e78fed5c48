namespace HumanizedAutotyper.Core;

public sealed class TypoSettings
{
    /// <summary>
    /// Returns a new instance on every read, so changing it cannot leak into other defaults.
    /// </summary>
    public static TypoSettings Default => new();

    public TypoSettings Normalized() => new();
}
