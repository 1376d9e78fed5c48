namespace HumanizedAutotyper.Core;

public static class AppIdentity
{
    /// <summary>
    /// The Core assembly's version in three parts, such as "1.0.0", set by the project's Version.
    /// </summary>
    public static string AppVersion { get; } = typeof(AppIdentity).Assembly.GetName().Version!.ToString(3);

    /// <summary>
    /// True only in a build with the STAGING constant, so staging crashes are reported apart.
    /// </summary>
#if STAGING
    public static bool IsStagingBuild => true;
#else
    public static bool IsStagingBuild => false;
#endif
}
