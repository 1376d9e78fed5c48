using HumanizedAutotyper.Core;
using HumanizedAutotyper.Desktop.Services;

namespace HumanizedAutotyper.Tests;

public sealed class CrashReporterTests
{
    [Fact]
    public void BuildConfiguration_UsesTheTrimmedExplicitDsnAndTheAppVersion()
    {
        var configuration = new CrashReporter("  https://key@crash.invalid/1  ").BuildConfiguration(new AppSettings());

        Assert.NotNull(configuration);
        Assert.Equal("https://key@crash.invalid/1", configuration.Dsn);
        Assert.Equal("humanized-autotyper-windows@1.0.0", configuration.Release);
        Assert.Equal("production", configuration.Environment);
    }

    [Fact]
    public void BuildConfiguration_FallsBackToSentryDsnAndNeedsTelemetry()
    {
        var previous = Environment.GetEnvironmentVariable("SENTRY_DSN");
        try
        {
            Environment.SetEnvironmentVariable("SENTRY_DSN", "https://key@crash.invalid/2");
            var reporter = new CrashReporter("  ");
            Assert.Equal("https://key@crash.invalid/2", reporter.BuildConfiguration(new AppSettings())?.Dsn);
            Assert.Null(reporter.BuildConfiguration(new AppSettings { TelemetryEnabled = false }));

            Environment.SetEnvironmentVariable("SENTRY_DSN", null);
            Assert.Null(new CrashReporter().BuildConfiguration(new AppSettings()));
        }
        finally
        {
            Environment.SetEnvironmentVariable("SENTRY_DSN", previous);
        }
    }
}
