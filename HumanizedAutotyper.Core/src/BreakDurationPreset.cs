namespace HumanizedAutotyper.Core;

public enum BreakDurationPreset
{
    FiveMinutes,
    FifteenMinutes,
    ThirtyMinutes,
    OneHour
}
