using HumanizedAutotyper.Core;

namespace HumanizedAutotyper.Tests;

public sealed class BreakPlannerTests
{
    private static BreakSettings Breaks(int fiveMinutes = 0, int fifteenMinutes = 0, int oneHour = 0) => new()
    {
        Enabled = true,
        FiveMinuteCount = fiveMinutes,
        FifteenMinuteCount = fifteenMinutes,
        OneHourCount = oneHour
    };

    private static string[] Summaries(string text, BreakSettings? settings) =>
        BreakPlanner.Plan(text, settings).Select(plannedBreak => plannedBreak.Summary).ToArray();

    [Fact]
    public void Plan_PutsTheLongestParagraphBreakNearestTheMiddle()
    {
        var plan = BreakPlanner.Plan("One.\n\nTwo.\n\nThree.\n\nFour.\n\nFive.", Breaks(fiveMinutes: 2, oneHour: 1));

        Assert.Equal(
            new[] { "5m after paragraph 1", "1h after paragraph 3", "5m after paragraph 4" },
            plan.Select(plannedBreak => plannedBreak.Summary));
        Assert.Equal(5, plan[0].AfterCharacterIndex);
    }

    [Fact]
    public void Plan_FallsBackToSentencesThenWords()
    {
        Assert.Equal(new[] { "5m after sentence 2" }, Summaries("One. Two! Three? Four.", Breaks(fiveMinutes: 1)));
        Assert.Equal(new[] { "5m after section 2" }, Summaries("alpha beta gamma", Breaks(fiveMinutes: 1)));
    }

    [Fact]
    public void Plan_WithFewerBoundariesThanBreaks_DropsTheShortest()
    {
        Assert.Equal(new[] { "1h after section 1" }, Summaries("alpha beta", Breaks(fiveMinutes: 1, fifteenMinutes: 1, oneHour: 1)));
    }

    [Fact]
    public void Plan_PlansNothingWhenDisabledOrEmpty()
    {
        Assert.Empty(BreakPlanner.Plan("One. Two.", new BreakSettings { OneHourCount = 1 }));
        Assert.Empty(BreakPlanner.Plan("One. Two.", null));
        Assert.Empty(BreakPlanner.Plan(string.Empty, Breaks(oneHour: 1)));
    }
}
