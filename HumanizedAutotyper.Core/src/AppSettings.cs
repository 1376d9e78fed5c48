namespace HumanizedAutotyper.Core;

/// <summary>
/// Mutable preferences stored for the app. Call Normalized() on loaded values before use so null
/// sections and blank strings are replaced.
/// </summary>
public sealed class AppSettings
{
    /// <summary>
    /// Returns a new instance on every read, so a caller can change the result without touching
    /// shared state.
    /// </summary>
    public static AppSettings Default => new();

    public string SavedText { get; set; } = string.Empty;

    public HotKeySettings HotKey { get; set; } = HotKeySettings.Recommended;

    public TimingProfile TimingProfile { get; set; } = TypingPreset.Medium.TimingProfile();

    public TypoSettings TypoSettings { get; set; } = TypingPreset.Medium.TypoSettings();

    public BreakSettings BreakSettings { get; set; } = BreakSettings.Default;

    public AppThemePreference Theme { get; set; } = AppThemePreference.Light;

    public bool MinimizeBeforeTyping { get; set; }

    public bool KeepRunningInTray { get; set; } = true;

    public bool TelemetryEnabled { get; set; } = true;

    public string? AnalyticsInstallId { get; set; }

    public DateTimeOffset? FirstOpenedAt { get; set; }

    public DateTimeOffset? SavedTextCreatedAt { get; set; }

    public DateTimeOffset? FirstValueCompletedAt { get; set; }

    public LicenseState License { get; set; } = LicenseState.Default;

    /// <summary>
    /// Builds a fresh copy rather than editing this one. Null sections fall back to their defaults
    /// and are then normalized. A blank or whitespace install id becomes null, so code only needs
    /// to check for null.
    /// </summary>
    public AppSettings Normalized() => new()
    {
        SavedText = SavedText ?? string.Empty,
        HotKey = (HotKey ?? HotKeySettings.Recommended).Normalized(),
        TimingProfile = (TimingProfile ?? Core.TimingProfile.Default).Normalized(),
        TypoSettings = (TypoSettings ?? Core.TypoSettings.Default).Normalized(),
        BreakSettings = (BreakSettings ?? BreakSettings.Default).Normalized(),
        Theme = Theme,
        MinimizeBeforeTyping = MinimizeBeforeTyping,
        KeepRunningInTray = KeepRunningInTray,
        TelemetryEnabled = TelemetryEnabled,
        AnalyticsInstallId = string.IsNullOrWhiteSpace(AnalyticsInstallId) ? null : AnalyticsInstallId.Trim(),
        FirstOpenedAt = FirstOpenedAt,
        SavedTextCreatedAt = SavedTextCreatedAt,
        FirstValueCompletedAt = FirstValueCompletedAt,
        License = (License ?? LicenseState.Default).Normalized()
    };
}
