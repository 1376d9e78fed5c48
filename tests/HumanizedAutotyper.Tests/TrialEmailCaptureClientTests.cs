using System.Net;
using System.Text;
using System.Text.Json;
using HumanizedAutotyper.Core;
using HumanizedAutotyper.Desktop.Services;

namespace HumanizedAutotyper.Tests;

public sealed class TrialEmailCaptureClientTests
{
    [Fact]
    public async Task CaptureAsync_PostsTheRequestAndReturnsTheContactKey()
    {
        var gateway = new GatewayHandler(HttpStatusCode.OK, """{"data":{"contactKey":"contact-7"},"message":"ok"}""");
        var client = new TrialEmailCaptureClient(new HttpClient(gateway) { BaseAddress = new Uri("http://gateway.invalid/api/") });

        var response = await client.CaptureAsync("user@example.com", "install-1", "trial-1");

        Assert.Equal("contact-7", response.ContactKey);
        Assert.Equal(HttpMethod.Post, gateway.Method);
        Assert.Equal("/api/trial/email-capture", gateway.Path);
        var body = JsonDocument.Parse(gateway.Body!).RootElement;
        Assert.Equal("user@example.com", body.GetProperty("email").GetString());
        Assert.Equal("install-1", body.GetProperty("installId").GetString());
        Assert.Equal("trial-1", body.GetProperty("trialId").GetString());
        Assert.Equal(AppIdentity.AppVersion, body.GetProperty("appVersion").GetString());
        Assert.Equal("windows", body.GetProperty("platform").GetString());
    }

    [Fact]
    public async Task CaptureAsync_ThrowsWithTheGatewaysMessageWhenRefused()
    {
        var gateway = new GatewayHandler(HttpStatusCode.BadRequest, """{"error":"invalid_email","message":"Email is not valid."}""");
        var client = new TrialEmailCaptureClient(new HttpClient(gateway) { BaseAddress = new Uri("http://gateway.invalid/") });

        var exception = await Assert.ThrowsAsync<HttpRequestException>(() => client.CaptureAsync("nobody", "install-1", "trial-1"));

        Assert.Equal("Email is not valid.", exception.Message);
        Assert.Equal(HttpStatusCode.BadRequest, exception.StatusCode);
    }

    private sealed class GatewayHandler(HttpStatusCode status, string responseBody) : HttpMessageHandler
    {
        public HttpMethod? Method { get; private set; }

        public string? Path { get; private set; }

        public string? Body { get; private set; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Method = request.Method;
            Path = request.RequestUri?.AbsolutePath;
            Body = await request.Content!.ReadAsStringAsync(cancellationToken);
            return new HttpResponseMessage(status) { Content = new StringContent(responseBody, Encoding.UTF8, "application/json") };
        }
    }
}
