// Stand-in for the trial email gateway, which can't be had here: it takes the desktop app's trial
// email capture and keeps each email in memory under one contact key. Start it by hand, as the
// README says, with --urls http://127.0.0.1:5080.
using System.Collections.Concurrent;

var contactKeys = new ConcurrentDictionary<string, string>();
var app = WebApplication.CreateBuilder(args).Build();

app.MapPost("/trial/email-capture", (CaptureRequest request) =>
    request.Email is null || !request.Email.Contains('@')
        ? Results.BadRequest(new { error = "invalid_email", message = "The email address is not valid." })
        : Results.Ok(new
        {
            // The same email again gets the key it was given first.
            data = new { contactKey = contactKeys.GetOrAdd(request.Email, _ => Guid.NewGuid().ToString("N")) },
            message = "Email captured."
        }));

app.Run();

internal sealed record CaptureRequest(string? Email);
