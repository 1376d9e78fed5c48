// A caller's part: stored settings reach the break planner, the crash reporter and the trial email
// capture. Usage: SETTINGS.json [EMAIL]
using System.Text.Json;
using HumanizedAutotyper.Core;
using HumanizedAutotyper.Desktop.Services;

var settings = JsonSerializer.Deserialize<AppSettings>(File.ReadAllText(args[0]))!.Normalized();

var breaks = BreakPlanner.Plan(settings.SavedText, settings.BreakSettings);
if (breaks.Count == 0)
{
    Console.WriteLine("No breaks are planned.");
}

foreach (var plannedBreak in breaks)
{
    Console.WriteLine($"Break: {plannedBreak.Summary}");
}

// The DSN comes from SENTRY_DSN, as in the app.
var crashReporting = new CrashReporter().BuildConfiguration(settings);
Console.WriteLine(crashReporting is null
    ? "Crash reporting is off."
    : $"Crash reporting: {crashReporting.Release} ({crashReporting.Environment}) to {crashReporting.Dsn}");

if (args.Length > 1)
{
    var gatewayUrl = Environment.GetEnvironmentVariable("TRIAL_EMAIL_GATEWAY_URL")
        ?? throw new InvalidOperationException("Set TRIAL_EMAIL_GATEWAY_URL to the trial email gateway's address.");
    var client = new TrialEmailCaptureClient(new HttpClient { BaseAddress = new Uri(gatewayUrl) });
    try
    {
        var response = await client.CaptureAsync(args[1], settings.AnalyticsInstallId ?? string.Empty, settings.License.TrialId ?? string.Empty);
        Console.WriteLine($"Trial email captured: contact key {response.ContactKey}");
    }
    // Only an answer with a status is a refusal; a gateway that can't be reached is not.
    catch (HttpRequestException exception) when (exception.StatusCode is not null)
    {
        Console.WriteLine($"The gateway refused the email: {exception.Message}");
    }
}
