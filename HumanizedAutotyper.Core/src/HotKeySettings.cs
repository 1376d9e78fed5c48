namespace HumanizedAutotyper.Core;

public sealed class HotKeySettings
{
    /// <summary>
    /// Returns a new instance on every read, so changing it cannot leak into other defaults.
    /// </summary>
    public static HotKeySettings Recommended => new();

    public HotKeySettings Normalized() => new();
}
