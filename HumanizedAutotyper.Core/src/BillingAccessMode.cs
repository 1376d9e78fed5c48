namespace HumanizedAutotyper.Core;

/// <summary>
/// Trial is the zero member, so an unset or undefined mode normalizes to it.
/// </summary>
public enum BillingAccessMode
{
    Trial
}
