/// <summary>
/// A store menu whose lifecycle and refresh overrides do nothing; its one button handler only
/// writes a log line.
/// </summary>
public class StoreMenu : ShellMenu
{
    public override void Init()
    {
    }

    public override void OnEnter()
    {
    }

    public override void OnExit()
    {
    }

    public void PlayPressed()
    {
        UnityEngine.Debug.Log("STORE");
    }

    public override void Refresh()
    {
    }
}
