namespace HumanizedAutotyper.Core;

public sealed class TimingProfile
{
    /// <summary>
    /// Returns a new instance on every read, so changing it cannot leak into other defaults.
    /// </summary>
    public static TimingProfile Default => new();

    public TimingProfile Normalized() => new();
}
