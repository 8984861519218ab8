/// <summary>
/// Contract for handling a button release, given its Consts category and type.
/// </summary>
public interface IButtonConfig
{
    void OnRelease (Consts.ButtonCategory category, Consts.ButtonType type);
}
