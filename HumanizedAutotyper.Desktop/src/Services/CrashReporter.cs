/*
 * Decides whether crash reporting may start and builds its settings. The DSN is fixed once at
 * construction. BuildConfiguration returns null unless telemetry is on and a DSN exists; otherwise
 * it returns a record with PII, screenshots and session replay disabled.
 */
using HumanizedAutotyper.Core;

namespace HumanizedAutotyper.Desktop.Services;

public sealed class CrashReporter
{
    private readonly string? dsn;

    public CrashReporter(string? dsn = null)
    {
        // A null or whitespace-only argument falls back to the SENTRY_DSN environment variable,
        // which is stored untrimmed and may itself be null.
        this.dsn = string.IsNullOrWhiteSpace(dsn)
            ? Environment.GetEnvironmentVariable("SENTRY_DSN")
            : dsn.Trim();
    }

    public bool CanInitialize(AppSettings settings) =>
        settings.TelemetryEnabled && !string.IsNullOrWhiteSpace(dsn);

    public CrashReporterConfiguration? BuildConfiguration(AppSettings settings)
    {
        if (!CanInitialize(settings))
        {
            return null;
        }

        // The null-forgiving dsn is sound here because CanInitialize has just rejected a blank
        // DSN.
        return new CrashReporterConfiguration(
            Dsn: dsn!,
            Release: $"humanized-autotyper-windows@{AppIdentity.AppVersion}",
            Environment: AppIdentity.IsStagingBuild ? "staging" : "production",
            SendDefaultPii: false,
            AttachScreenshot: false,
            EnableSessionReplay: false);
    }
}

public sealed record CrashReporterConfiguration(
    string Dsn,
    string Release,
    string Environment,
    bool SendDefaultPii,
    bool AttachScreenshot,
    bool EnableSessionReplay);
