/// <summary>
/// Marks the scene's managers, which register themselves in the Container.
/// </summary>
public interface IManager
{
}
