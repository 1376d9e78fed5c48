namespace HumanizedAutotyper.Core;

/// <summary>
/// Stored trial, activation and payment state. Normalized() gives every string field a single form
/// for "absent": null, never blank.
/// </summary>
public sealed class LicenseState
{
    /// <summary>
    /// Returns a new instance on every read, so changing it cannot leak into other defaults.
    /// </summary>
    public static LicenseState Default => new();

    public BillingAccessMode AccessMode { get; set; }

    public string? ActivationToken { get; set; }

    public string? ActivatedMachineFingerprint { get; set; }

    public DateTimeOffset? ActivationStartedAt { get; set; }

    public DateTimeOffset? ActivationExpiresAt { get; set; }

    public string? TrialId { get; set; }

    public DateTimeOffset? TrialStartedTrackedAt { get; set; }

    public string? TrialContactKey { get; set; }

    public DateTimeOffset? TrialContactCapturedAt { get; set; }

    public string? TrialUnavailableReason { get; set; }

    public int? CryptlexStatusCode { get; set; }

    public string? ActivatedLicenseKey { get; set; }

    public string? PendingOrderId { get; set; }

    public string? PendingTrackId { get; set; }

    public string? PendingPaymentUrl { get; set; }

    public string? PaymentStatus { get; set; }

    public string? AppStatus { get; set; }

    public string? LicenseId { get; set; }

    public string? IssuedLicenseKey { get; set; }

    public DateTimeOffset? PaymentStartedAt { get; set; }

    public DateTimeOffset? PaymentLastCheckedAt { get; set; }

    public string? LastLicenseStatus { get; set; }

    /// <summary>
    /// Returns a new object. Each string is trimmed, or becomes null if it is null, empty or
    /// whitespace. Callers can then test absence with a null check alone and compare values without
    /// worrying about stray spaces.
    /// </summary>
    public LicenseState Normalized() => new()
    {
        AccessMode = Enum.IsDefined(AccessMode) ? AccessMode : default,
        ActivationToken = string.IsNullOrWhiteSpace(ActivationToken) ? null : ActivationToken.Trim(),
        ActivatedMachineFingerprint = string.IsNullOrWhiteSpace(ActivatedMachineFingerprint) ? null : ActivatedMachineFingerprint.Trim(),
        ActivationStartedAt = ActivationStartedAt,
        ActivationExpiresAt = ActivationExpiresAt,
        TrialId = string.IsNullOrWhiteSpace(TrialId) ? null : TrialId.Trim(),
        TrialStartedTrackedAt = TrialStartedTrackedAt,
        TrialContactKey = string.IsNullOrWhiteSpace(TrialContactKey) ? null : TrialContactKey.Trim(),
        TrialContactCapturedAt = TrialContactCapturedAt,
        TrialUnavailableReason = string.IsNullOrWhiteSpace(TrialUnavailableReason) ? null : TrialUnavailableReason.Trim(),
        CryptlexStatusCode = CryptlexStatusCode,
        ActivatedLicenseKey = string.IsNullOrWhiteSpace(ActivatedLicenseKey) ? null : ActivatedLicenseKey.Trim(),
        PendingOrderId = string.IsNullOrWhiteSpace(PendingOrderId) ? null : PendingOrderId.Trim(),
        PendingTrackId = string.IsNullOrWhiteSpace(PendingTrackId) ? null : PendingTrackId.Trim(),
        PendingPaymentUrl = string.IsNullOrWhiteSpace(PendingPaymentUrl) ? null : PendingPaymentUrl.Trim(),
        PaymentStatus = string.IsNullOrWhiteSpace(PaymentStatus) ? null : PaymentStatus.Trim(),
        AppStatus = string.IsNullOrWhiteSpace(AppStatus) ? null : AppStatus.Trim(),
        LicenseId = string.IsNullOrWhiteSpace(LicenseId) ? null : LicenseId.Trim(),
        IssuedLicenseKey = string.IsNullOrWhiteSpace(IssuedLicenseKey) ? null : IssuedLicenseKey.Trim(),
        PaymentStartedAt = PaymentStartedAt,
        PaymentLastCheckedAt = PaymentLastCheckedAt,
        LastLicenseStatus = string.IsNullOrWhiteSpace(LastLicenseStatus) ? null : LastLicenseStatus.Trim()
    };
}
