using HumanizedAutotyper.Core;

namespace HumanizedAutotyper.Tests;

public sealed class BreakSettingsTests
{
    [Fact]
    public void SetCount_ClampsToZeroThroughSix()
    {
        var settings = new BreakSettings();

        settings.SetCount(BreakDurationPreset.OneHour, 9);
        settings.SetCount(BreakDurationPreset.FiveMinutes, -2);

        Assert.Equal(6, settings.OneHourCount);
        Assert.Equal(0, settings.FiveMinuteCount);
    }

    [Fact]
    public void IsEnabled_NeedsTheFlagAndACountAboveZero()
    {
        Assert.False(new BreakSettings { Enabled = true }.IsEnabled);
        Assert.False(new BreakSettings { OneHourCount = 1 }.IsEnabled);
        Assert.True(new BreakSettings { Enabled = true, OneHourCount = 1 }.IsEnabled);
    }

    [Fact]
    public void ExpandedDurations_ClampsDirectlySetCounts()
    {
        var settings = new BreakSettings { FiveMinuteCount = 9, OneHourCount = -1 };

        Assert.Equal(Enumerable.Repeat(BreakDurationPreset.FiveMinutes, 6), settings.ExpandedDurations());
    }

    [Fact]
    public void TotalDurationSeconds_AddsUpTheCounts()
    {
        var settings = new BreakSettings { FiveMinuteCount = 2, FifteenMinuteCount = 1, ThirtyMinuteCount = 1, OneHourCount = 1 };

        Assert.Equal(600 + 900 + 1800 + 3600, settings.TotalDurationSeconds);
    }
}
