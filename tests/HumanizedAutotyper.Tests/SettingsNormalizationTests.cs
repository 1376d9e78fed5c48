using HumanizedAutotyper.Core;

namespace HumanizedAutotyper.Tests;

public sealed class SettingsNormalizationTests
{
    [Fact]
    public void AppSettings_Normalized_ReplacesNullSectionsAndBlankInstallId()
    {
        var settings = new AppSettings
        {
            SavedText = null!,
            HotKey = null!,
            TimingProfile = null!,
            TypoSettings = null!,
            BreakSettings = null!,
            AnalyticsInstallId = "   ",
            License = new LicenseState { TrialId = " trial-1 " }
        }.Normalized();

        Assert.Equal(string.Empty, settings.SavedText);
        Assert.NotNull(settings.HotKey);
        Assert.NotNull(settings.TimingProfile);
        Assert.NotNull(settings.TypoSettings);
        Assert.NotNull(settings.BreakSettings);
        Assert.Null(settings.AnalyticsInstallId);
        Assert.Equal("trial-1", settings.License.TrialId);
        Assert.NotNull(new AppSettings { License = null! }.Normalized().License);
    }

    [Fact]
    public void LicenseState_Normalized_TrimsStringsAndResetsAnUndefinedAccessMode()
    {
        var license = new LicenseState
        {
            AccessMode = (BillingAccessMode)42,
            ActivationToken = "  token  ",
            PaymentStatus = " ",
            LastLicenseStatus = string.Empty
        }.Normalized();

        Assert.Equal(BillingAccessMode.Trial, license.AccessMode);
        Assert.Equal("token", license.ActivationToken);
        Assert.Null(license.PaymentStatus);
        Assert.Null(license.LastLicenseStatus);
    }
}
