/// <summary>
/// Contract with one parameterless OnClick method through which implementers handle clicks.
/// </summary>
public interface IClickConfig
{
    void OnClick ();
}
