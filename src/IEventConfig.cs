/// <summary>
/// Contract for handling a release that is identified only by an integer tap area.
/// </summary>
public interface IEventConfig
{
    void OnRelease (int taparea);
}
