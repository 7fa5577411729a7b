/// <summary>
/// Players store menu whose lifecycle and refresh overrides are empty; its three button handlers
/// each only write a log line naming the button pressed.
/// </summary>
public class StorePlayersMenu : ShellMenu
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

    public void PlayersPressed()
    {
        UnityEngine.Debug.Log("PLAYERS PLAYERS");
    }

    public void UpgradessPressed()
    {
        UnityEngine.Debug.Log("UPGRADES PLAYERS");
    }

    public void UniformsPressed()
    {
        UnityEngine.Debug.Log("UNIFORMS PLAYERS");
    }
    public override void Refresh()
    {
        
    }
}
