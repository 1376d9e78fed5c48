namespace HumanizedAutotyper.Desktop.Services;

/// <summary>
/// Injects keyboard input into the focused application.
/// </summary>
public interface IWindowsInputSender
{
    /// <summary>
    /// Sends one character as a Unicode keyboard input.
    /// </summary>
    /// <param name="character">The character to inject into the focused application.</param>
    void SendCharacter(char character);

    /// <summary>Sends the Backspace key.</summary>
    void SendBackspace();

    /// <summary>Sends the Left Arrow key.</summary>
    void SendLeftArrow();

    /// <summary>Sends the Right Arrow key.</summary>
    void SendRightArrow();
}
