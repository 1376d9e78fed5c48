using System.Net.Http;
using System.Net.Http.Json;
using HumanizedAutotyper.Core;

namespace HumanizedAutotyper.Desktop.Services;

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
