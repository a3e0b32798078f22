/// <summary>
/// Per-user state of an input field. No state is set or read yet.
/// </summary>
public enum TextMode
{
}
