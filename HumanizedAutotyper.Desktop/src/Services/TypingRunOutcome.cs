namespace HumanizedAutotyper.Desktop.Services;

/// <summary>
/// Represents the terminal outcome of one foreground playback run.
/// </summary>
public enum TypingRunOutcome
{
    /// <summary>The script contained no remaining work.</summary>
    Completed,

    /// <summary>Playback stopped because synthetic input delivery failed.</summary>
    Failed,

    /// <summary>Playback stopped because the user cancelled it.</summary>
    Cancelled
}
