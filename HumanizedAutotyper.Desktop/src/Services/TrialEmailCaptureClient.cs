using System.Net.Http;
using System.Net.Http.Json;
using HumanizedAutotyper.Core;

namespace HumanizedAutotyper.Desktop.Services;

/// <summary>
/// Sends a trial user's email to the gateway that the HttpClient's BaseAddress points at.
/// </summary>
public sealed class TrialEmailCaptureClient
{
    // Relative, so the request goes to the path below the gateway's BaseAddress.
    private const string CapturePath = "trial/email-capture";

    private readonly HttpClient httpClient;

    public TrialEmailCaptureClient(HttpClient httpClient)
    {
        this.httpClient = httpClient;
    }

    public async Task<TrialEmailCaptureResponse> CaptureAsync(
        string email,
        string installId,
        string trialId,
        CancellationToken cancellationToken = default)
    {
        var request = new TrialEmailCaptureRequest(email, "desktop-trial", "windows", AppIdentity.AppVersion, installId, trialId);
        using var response = await httpClient.PostAsJsonAsync(CapturePath, request, cancellationToken);
        if (!response.IsSuccessStatusCode)
        {
            // The gateway explains a refusal in its error body; the status code travels with it.
            var error = await response.Content.ReadFromJsonAsync<GatewayErrorResponse>(cancellationToken);
            throw new HttpRequestException(error?.Message, null, response.StatusCode);
        }

        var envelope = await response.Content.ReadFromJsonAsync<GatewayResponse<TrialEmailCaptureResponse>>(cancellationToken);
        return envelope!.Data;
    }
}

public sealed record TrialEmailCaptureResponse(string ContactKey);

internal sealed record TrialEmailCaptureRequest(
    string Email,
    string Source,
    string Platform,
    string AppVersion,
    string InstallId,
    string TrialId);

/// <summary>
/// Generic gateway envelope: the payload sits in Data, next to a Message string.
/// </summary>
internal sealed record GatewayResponse<T>(T Data, string Message);

internal sealed record GatewayErrorResponse(string Error, string Message);
