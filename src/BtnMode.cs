/// <summary>
/// Per-user state of a toolbar or panel button: Active shows it, Hidden hides it.
/// </summary>
public enum BtnMode
{
    Active,
    Hidden
}
