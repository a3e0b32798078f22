/// <summary>
/// Marks the playback objects: the player, the models and the particles.
/// </summary>
public interface IPsObject
{
}
