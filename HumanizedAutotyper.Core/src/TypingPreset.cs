namespace HumanizedAutotyper.Core;

public enum TypingPreset
{
    Medium
}

/// <summary>
/// Medium is the only preset, so it maps to the default profile and typo settings.
/// </summary>
public static class TypingPresetExtensions
{
    public static TimingProfile TimingProfile(this TypingPreset preset) => Core.TimingProfile.Default;

    public static TypoSettings TypoSettings(this TypingPreset preset) => Core.TypoSettings.Default;
}
