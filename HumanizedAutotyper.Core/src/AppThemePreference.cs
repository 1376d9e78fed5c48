namespace HumanizedAutotyper.Core;

public enum AppThemePreference
{
    Light
}
