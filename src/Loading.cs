using UnityEngine;

/// <summary>
/// Scene changes between the shell (the index scene) and a game.
/// </summary>
public static class Loading
{
	public const string MENU_SCENE = "Index";
	public const string GAMEPLAY_SCENE = "Gameplay";

	public static void LoadMenu()
	{
		Application.LoadLevel(MENU_SCENE);
	}

	public static void LoadGameplay()
	{
		Application.LoadLevel(GAMEPLAY_SCENE);
	}
}
