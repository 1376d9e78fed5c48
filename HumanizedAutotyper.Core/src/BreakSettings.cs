namespace HumanizedAutotyper.Core;

/// <summary>
/// A value outside the named presets gives 0 seconds and empty names rather than throwing.
/// </summary>
public static class BreakDurationPresetExtensions
{
    public static double Seconds(this BreakDurationPreset preset) => preset switch
    {
        BreakDurationPreset.FiveMinutes => 5 * 60,
        BreakDurationPreset.FifteenMinutes => 15 * 60,
        BreakDurationPreset.ThirtyMinutes => 30 * 60,
        BreakDurationPreset.OneHour => 60 * 60,
        _ => 0
    };

    public static string DisplayName(this BreakDurationPreset preset) => preset switch
    {
        BreakDurationPreset.FiveMinutes => "5 min",
        BreakDurationPreset.FifteenMinutes => "15 min",
        BreakDurationPreset.ThirtyMinutes => "30 min",
        BreakDurationPreset.OneHour => "1 hour",
        _ => string.Empty
    };

    public static string CompactName(this BreakDurationPreset preset) => preset switch
    {
        BreakDurationPreset.FiveMinutes => "5m",
        BreakDurationPreset.FifteenMinutes => "15m",
        BreakDurationPreset.ThirtyMinutes => "30m",
        BreakDurationPreset.OneHour => "1h",
        _ => string.Empty
    };
}

/// <summary>
/// How many breaks of each length to take. Each count is kept between 0 and MaximumCountPerDuration
/// by SetCount and Normalized, but not when a property is set directly.
/// </summary>
public sealed class BreakSettings
{
    public const int MaximumCountPerDuration = 6;

    public static BreakSettings Default => new();

    public bool Enabled { get; set; }

    public int FiveMinuteCount { get; set; }

    public int FifteenMinuteCount { get; set; }

    public int ThirtyMinuteCount { get; set; }

    public int OneHourCount { get; set; }

    /// <summary>
    /// Breaks are active only when the flag is on and at least one count is above zero. Turning the
    /// flag on with all counts at zero plans nothing.
    /// </summary>
    public bool IsEnabled => Enabled && TotalCount > 0;

    /// <summary>
    /// Uses the raw property values, which may be unclamped if they were set directly. For the
    /// planner, normalize first.
    /// </summary>
    public int TotalCount => FiveMinuteCount + FifteenMinuteCount + ThirtyMinuteCount + OneHourCount;

    public double TotalDurationSeconds =>
        FiveMinuteCount * BreakDurationPreset.FiveMinutes.Seconds() +
        FifteenMinuteCount * BreakDurationPreset.FifteenMinutes.Seconds() +
        ThirtyMinuteCount * BreakDurationPreset.ThirtyMinutes.Seconds() +
        OneHourCount * BreakDurationPreset.OneHour.Seconds();

    public int CountFor(BreakDurationPreset duration) => duration switch
    {
        BreakDurationPreset.FiveMinutes => FiveMinuteCount,
        BreakDurationPreset.FifteenMinutes => FifteenMinuteCount,
        BreakDurationPreset.ThirtyMinutes => ThirtyMinuteCount,
        BreakDurationPreset.OneHour => OneHourCount,
        _ => 0
    };

    /// <summary>
    /// Values outside 0..6 are clamped, and a preset not listed here is ignored. For example,
    /// SetCount(OneHour, 9) stores 6.
    /// </summary>
    public void SetCount(BreakDurationPreset duration, int count)
    {
        var normalizedCount = NormalizedCount(count);
        switch (duration)
        {
            case BreakDurationPreset.FiveMinutes:
                FiveMinuteCount = normalizedCount;
                break;
            case BreakDurationPreset.FifteenMinutes:
                FifteenMinuteCount = normalizedCount;
                break;
            case BreakDurationPreset.ThirtyMinutes:
                ThirtyMinuteCount = normalizedCount;
                break;
            case BreakDurationPreset.OneHour:
                OneHourCount = normalizedCount;
                break;
        }
    }

    /// <summary>
    /// Lists one entry per break, from shortest preset to longest, with each count clamped again.
    /// BreakPlanner re-sorts this list, so the order here is not relied on there.
    /// </summary>
    public IReadOnlyList<BreakDurationPreset> ExpandedDurations()
    {
        var durations = new List<BreakDurationPreset>();
        AddDurations(durations, BreakDurationPreset.FiveMinutes, FiveMinuteCount);
        AddDurations(durations, BreakDurationPreset.FifteenMinutes, FifteenMinuteCount);
        AddDurations(durations, BreakDurationPreset.ThirtyMinutes, ThirtyMinuteCount);
        AddDurations(durations, BreakDurationPreset.OneHour, OneHourCount);
        return durations;
    }

    public BreakSettings Normalized() => new()
    {
        Enabled = Enabled,
        FiveMinuteCount = NormalizedCount(FiveMinuteCount),
        FifteenMinuteCount = NormalizedCount(FifteenMinuteCount),
        ThirtyMinuteCount = NormalizedCount(ThirtyMinuteCount),
        OneHourCount = NormalizedCount(OneHourCount)
    };

    private static void AddDurations(
        ICollection<BreakDurationPreset> durations,
        BreakDurationPreset duration,
        int count)
    {
        var normalizedCount = NormalizedCount(count);
        for (var index = 0; index < normalizedCount; index++)
        {
            durations.Add(duration);
        }
    }

    /// <summary>
    /// Negative counts become 0 and large ones become 6.
    /// </summary>
    private static int NormalizedCount(int count) => Math.Clamp(count, 0, MaximumCountPerDuration);
}
