/*
 * Builds the on-field baseball players and draws their uniforms into shared render textures. Init
 * runs once as a coroutine. It loads the body-type model prefabs and creates one render texture
 * per outfit group, each bound to its own material copy. It then spawns the pitcher, eight
 * fielders, the batter and three base runners, each dressed in its group's material, plus up to
 * three inactive render-manager objects. Each Update...Texture method switches one render manager
 * on, fills its layers from a UniformData and optional PlayerData, bakes the result into the
 * matching render texture and switches it off, so every player sharing that material changes
 * clothes at once. The coroutine and synchronous entry points choose which textures and body types
 * to refresh at the start of an inning or play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerOutfitManager : MonoBehaviour
{
    /// <summary>
    /// Read by Init when loading model prefabs and spawning the batter, runners and pitcher;
    /// changing it later does not add or remove models on players that already exist.
    /// </summary>
    public static bool		UseMultipleBodytypes = true;
    /// <summary>
    /// When false, Init points the batter texture at the runner texture and the pitcher texture at
    /// the fielder texture, and UpdateBatterTexture and UpdatePitcherTexture return without
    /// drawing, so batter and pitcher wear the runner and fielder uniforms.
    /// </summary>
    public static bool		UseSeparateBatterPitcherTexture = true;
    /// <summary>
    /// Picks between the TEXTURE_SIZE constants below and the smaller sizes Init falls back to.
    /// </summary>
    public static bool      UseHighResRenderTextures = true;

    public const int TEXTURE_SIZE_PLAYER = 512;
    public const int TEXTURE_SIZE_HELMET = 128;
    public const int TEXTURE_SIZE_CAP = 128;

    /// <summary>
    /// Overlay layer indices passed to TextureRenderManager. The values do not follow declaration
    /// order (trims 3 and 4 are 9 and 10), so refer to them by name.
    /// </summary>
    private const int LAYER_Skin			= 0;
    private const int LAYER_JerseyGeneral	= 1;
    private const int LAYER_JerseySleeves	= 2;
    private const int LAYER_JerseyTrim1		= 3;
    private const int LAYER_JerseyTrim2		= 4;
    private const int LAYER_JerseyTrim3		= 9;
    private const int LAYER_JerseyTrim4		= 10;
    private const int LAYER_UndershirtSleeves	= 5;
    private const int LAYER_PantsGeneral	= 6;
    private const int LAYER_PantsTrim		= 7;
    private const int LAYER_PantsPinstipes	= 8;
    private const int LAYER_LogoBack		= 11;
    private const int LAYER_LogoFront		= 12;
    private const int LAYER_LogoBackMirror	= 13;
    private const int LAYER_LogoFrontMirror	= 14;
    private const int LAYER_Misc			= 15;
    private const int LAYER_NumberBack		= 16;
    private const int LAYER_NumberFront		= 17;

    /// <summary>
    /// Layer indices shared by the helmet and the cap render managers; UpdateHelmetTexture and
    /// UpdateEnemyCapTexture both use them.
    /// </summary>
    private const int HELMET_Base			= 0;
    private const int HELMET_General		= 1;
    private const int HELMET_Brim			= 2;
    private const int HELMET_Logo			= 3;
	
	public GameObject			PlayerRenderManagerPrefab;
	public GameObject			HelmetRenderManagerPrefab;
	public GameObject			CapRenderManagerPrefab;
	/// <summary>
	/// Runtime copies of the render-manager prefabs, made in Init only when the matching prefab is
	/// assigned; every Update method returns early while its instance is null, leaving that texture
	/// as it was.
	/// </summary>
	private GameObject			PlayerRenderManagerInstance;
	private GameObject			HelmetRenderManagerInstance;
	private GameObject			CapRenderManagerInstance;
	
	/// <summary>
	/// Indexed by PlayerData.SkinTone for the batter and pitcher, and fixed at 0 for runners and
	/// fielders. NonSerialized keeps Unity from saving or restoring the array, so these initializer
	/// values are the ones used.
	/// </summary>
	[System.NonSerialized]
	public Color32[]			SkinToneColors = {	new Color32(106,	77,		50,		255),
													new Color32(154,	109,	74,		255),
													new Color32(211,	162,	125,	255)	};
													
	/// <summary>
	/// Five slots indexed by casting an EBodyType to int in InstantiatePlayerModel. Init fills slot
	/// 0 in every case and slots 1 to 4 only when UseMultipleBodytypes is set; otherwise those
	/// slots stay null.
	/// </summary>
	private GameObject[]		playerModelPrefabs;
	
	public Material				BatterMaterial;
	public Material				RunnerMaterial;
	public Material				UserCapMaterial;
	public Material				HelmetMaterial;
	public Material				PitcherMaterial;
	public Material				FielderMaterial;
	public Material				EnemyCapMaterial;
	
	/// <summary>
	/// Copies made in Init, so binding a render texture to _MainTex changes the copy and not the
	/// assigned material asset. All players of one group share the same copy.
	/// </summary>
	[System.NonSerialized]
	public Material				BatterMaterialInstance;
	[System.NonSerialized]
	public Material				RunnerMaterialInstance;
	[System.NonSerialized]
	public Material				UserCapMaterialInstance;
	[System.NonSerialized]
	public Material				HelmetMaterialInstance;
	[System.NonSerialized]
	public Material				PitcherMaterialInstance;
	[System.NonSerialized]
	public Material				FielderMaterialInstance;
	[System.NonSerialized]
	public Material				EnemyCapMaterialInstance;
	
	/// <summary>
	/// Render targets baked by the Update...Texture methods. batterTexture and pitcherTexture may
	/// be the very same objects as runnerTexture and fielderTexture, depending on
	/// UseSeparateBatterPitcherTexture.
	/// </summary>
	private RenderTexture		batterTexture;
	private RenderTexture		runnerTexture;
	private RenderTexture		userCapTexture;
	private RenderTexture		helmetTexture;
	private RenderTexture		pitcherTexture;
	private RenderTexture		fielderTexture;
	private RenderTexture		enemyCapTexture;
	
	
	public GameObject			HatPrefab;
	public GameObject			HelmetPrefab;
	public GameObject			GlovePrefab;
	public GameObject			FieldPlayerPrefab;
	public GameObject			RunnerPrefab;
	public GameObject			PitcherPrefab;
	public GameObject			BatterPrefab;
    public GameObject           HandToBallAdapterPrefab;
	
	[System.NonSerialized]
	public Runner				FirstBaseRunner;
	[System.NonSerialized]
	public Runner				SecondBaseRunner;
	[System.NonSerialized]
	public Runner				ThirdBaseRunner;
	[System.NonSerialized]
	public Pitcher				Pitcher;
	[System.NonSerialized]
	public Batter				Batter;
	/// <summary>
	/// Filled by Init in fielding order: pitcher, catcher, first, second and third base, shortstop,
	/// then left, center and right field.
	/// </summary>
	public List<Player>			DefendingPlayers; //contains the Pitcher!
	
	/// <summary>
	/// Set before Init's first yield, so a second Init started while the first is still waiting a
	/// frame also exits at once.
	/// </summary>
	private bool				initialized = false;
	private bool				needToUpdatePitcher;
	
	/// <summary>
	/// Read-only views of the render textures as plain Texture; they are null until Init has run.
	/// </summary>
	public Texture BatterTexture
	{
		get { return batterTexture; }
	}
	
	public Texture RunnerTexture
	{
		get { return runnerTexture; }
	}
	
	public Texture UserCapTexture
	{
		get { return userCapTexture; }
	}
	
	public Texture HelmetTexture
	{
		get { return helmetTexture; }
	}
	
	public Texture PitcherTexture
	{
		get { return pitcherTexture; }
	}
	
	public Texture FielderTexture
	{
		get { return fielderTexture; }
	}
	
	public Texture EnemyCapTexture
	{
		get { return enemyCapTexture; }
	}

	
	
	/// <summary>
	/// Must finish (it waits one frame) before any Update, Refresh or SetPlayersActive call, since
	/// those use the textures, players and render managers created here. Calls after the first
	/// return immediately.
	/// </summary>
	public IEnumerator Init()
	{
		//it's normal for this script to be enabled more than once!
		if (initialized)
			yield break;

		initialized = true;
		
		playerModelPrefabs	= new GameObject[5];
		// Slot 0 is loaded whatever the setting; when the other body types are loaded, slot 2
		// receives the same Average model again.
		playerModelPrefabs[0] = (GameObject)Resources.Load("Players/Player_"+EBodyType.Average.ToString());
		if (UseMultipleBodytypes)
		{
			playerModelPrefabs[1] = (GameObject)Resources.Load("Players/Player_"+EBodyType.Skinny.ToString());
			playerModelPrefabs[2] = (GameObject)Resources.Load("Players/Player_"+EBodyType.Average.ToString());
			playerModelPrefabs[3] = (GameObject)Resources.Load("Players/Player_"+EBodyType.Fat.ToString());
			playerModelPrefabs[4] = (GameObject)Resources.Load("Players/Player_"+EBodyType.Muscular.ToString());
		}

        // Example: with high-res on, player textures are 512x512 and helmet and cap 128x128; with
        // it off, 256x256 and 64x64.
        int textureSizePlayer = UseHighResRenderTextures ? TEXTURE_SIZE_PLAYER : 256;
        int textureSizeCap = UseHighResRenderTextures ? TEXTURE_SIZE_CAP : 64;
        int textureSizeHelmet = UseHighResRenderTextures ? TEXTURE_SIZE_HELMET : 64;
		
		// Each texture is created at once so its material can be bound below; the Update methods
		// call Create() again only when IsCreated() reports the GPU resource is gone.
		runnerTexture = new RenderTexture(textureSizePlayer, textureSizePlayer, 0, RenderTextureFormat.ARGB32);
		runnerTexture.Create();
		
		if (UseSeparateBatterPitcherTexture)
		{
			batterTexture = new RenderTexture(textureSizePlayer, textureSizePlayer, 0, RenderTextureFormat.ARGB32);
			batterTexture.Create();
		}
		else
		{
			// Same object, not a copy: whatever UpdateRunnerTexture draws is what the batter
			// wears.
			batterTexture = runnerTexture;
		}
		
		fielderTexture = new RenderTexture(textureSizePlayer, textureSizePlayer, 0, RenderTextureFormat.ARGB32);
		fielderTexture.Create();
		
		if (UseSeparateBatterPitcherTexture)
		{
			pitcherTexture = new RenderTexture(textureSizePlayer, textureSizePlayer, 0, RenderTextureFormat.ARGB32);
			pitcherTexture.Create();
		}
		else
		{
			// Same object, so the pitcher shows whatever UpdateEnemyTeam draws for the fielders.
			pitcherTexture = fielderTexture;
		}
		
		helmetTexture = new RenderTexture(textureSizeHelmet, textureSizeHelmet, 0, RenderTextureFormat.ARGB32);
		helmetTexture.Create();
		
		enemyCapTexture = new RenderTexture(textureSizeCap, textureSizeCap, 0, RenderTextureFormat.ARGB32);
		enemyCapTexture.Create();
		
		// Each material copy is bound to its render texture only here; later redraws into the
		// texture appear on the players without touching the materials again.
		BatterMaterialInstance = (Material)Instantiate(BatterMaterial);
		BatterMaterialInstance.SetTexture("_MainTex", BatterTexture);
		
		RunnerMaterialInstance = (Material)Instantiate(RunnerMaterial);
		RunnerMaterialInstance.SetTexture("_MainTex", RunnerTexture);
		
		HelmetMaterialInstance = (Material)Instantiate(HelmetMaterial);
		HelmetMaterialInstance.SetTexture("_MainTex", helmetTexture);
		
		PitcherMaterialInstance = (Material)Instantiate(PitcherMaterial);
		PitcherMaterialInstance.SetTexture("_MainTex", PitcherTexture);
		
		FielderMaterialInstance = (Material)Instantiate(FielderMaterial);
		FielderMaterialInstance.SetTexture("_MainTex", FielderTexture);
		
		EnemyCapMaterialInstance = (Material)Instantiate(EnemyCapMaterial);
		EnemyCapMaterialInstance.SetTexture("_MainTex", enemyCapTexture);
		
		//let the Render Camera get set up before we start on the rest
		yield return null;
		
		// The pitcher gets all body types when enabled, while the fielders below get only the
		// first model because they pass false. Every one of them receives its own cap object, all
		// sharing EnemyCapMaterialInstance.
		Pitcher = (Pitcher)InstantiatePlayer(PitcherPrefab, "Pitcher", PitcherMaterialInstance, GetCap(EnemyCapMaterialInstance), UseMultipleBodytypes);
		
		DefendingPlayers = new List<Player>();
		DefendingPlayers.Add(Pitcher);
		DefendingPlayers.Add(InstantiatePlayer(FieldPlayerPrefab, "Catcher", FielderMaterialInstance, GetCap(EnemyCapMaterialInstance), false));
		DefendingPlayers.Add(InstantiatePlayer(FieldPlayerPrefab, "FirstBase", FielderMaterialInstance, GetCap(EnemyCapMaterialInstance), false));
		DefendingPlayers.Add(InstantiatePlayer(FieldPlayerPrefab, "SecondBase", FielderMaterialInstance, GetCap(EnemyCapMaterialInstance), false));
		DefendingPlayers.Add(InstantiatePlayer(FieldPlayerPrefab, "ThirdBase", FielderMaterialInstance, GetCap(EnemyCapMaterialInstance), false));
		DefendingPlayers.Add(InstantiatePlayer(FieldPlayerPrefab, "Shortstop", FielderMaterialInstance, GetCap(EnemyCapMaterialInstance), false));
		DefendingPlayers.Add(InstantiatePlayer(FieldPlayerPrefab, "LeftField", FielderMaterialInstance, GetCap(EnemyCapMaterialInstance), false));
		DefendingPlayers.Add(InstantiatePlayer(FieldPlayerPrefab, "CenterField", FielderMaterialInstance, GetCap(EnemyCapMaterialInstance), false));
		DefendingPlayers.Add(InstantiatePlayer(FieldPlayerPrefab, "RightField", FielderMaterialInstance, GetCap(EnemyCapMaterialInstance), false));
		// Walks the nine entries just added (indices 0 to 8), giving each its own glove and
		// recording its list position as iFieldingIndex, e.g. the Shortstop gets 5 and the pitcher
		// 0.
		for (int i = 0; i <= 8; i++)
		{
			DefendingPlayers[i].SetGlove(GetGlove());
            DefendingPlayers[i].iFieldingIndex = i;
		}

		// The batter and the three runners each get their own helmet object, all sharing
		// HelmetMaterialInstance, so one helmet redraw recolors all four.
		Batter = (Batter)InstantiatePlayer(BatterPrefab, "Batter", BatterMaterialInstance, GetHelmet(HelmetMaterialInstance), UseMultipleBodytypes);
		
		FirstBaseRunner = (Runner)InstantiatePlayer(RunnerPrefab, "FirstBaseRunner", RunnerMaterialInstance, GetHelmet(HelmetMaterialInstance), UseMultipleBodytypes);
		SecondBaseRunner = (Runner)InstantiatePlayer(RunnerPrefab, "SecondBaseRunner", RunnerMaterialInstance, GetHelmet(HelmetMaterialInstance), UseMultipleBodytypes);
		ThirdBaseRunner = (Runner)InstantiatePlayer(RunnerPrefab, "ThirdBaseRunner", RunnerMaterialInstance, GetHelmet(HelmetMaterialInstance), UseMultipleBodytypes);

		// Everything spawned starts hidden; SetPlayersActive(true) shows it again.
		SetPlayersActive(false);
		
		if (PlayerRenderManagerPrefab != null)
		{
			PlayerRenderManagerInstance = (GameObject)Instantiate(PlayerRenderManagerPrefab);
		}
		if (HelmetRenderManagerPrefab != null)
		{
			HelmetRenderManagerInstance = (GameObject)Instantiate(HelmetRenderManagerPrefab);
		}
		if (CapRenderManagerPrefab != null)
		{
			CapRenderManagerInstance = (GameObject)Instantiate(CapRenderManagerPrefab);
		}
		// Kept across scene loads like the players, and left inactive; each Update method turns
		// its manager on only while it draws.
		if (PlayerRenderManagerInstance != null)
		{
			DontDestroyOnLoad(PlayerRenderManagerInstance);
			PlayerRenderManagerInstance.SetActive(false);
		}
		if (HelmetRenderManagerInstance != null)
		{
			DontDestroyOnLoad(HelmetRenderManagerInstance);
			HelmetRenderManagerInstance.SetActive(false);
		}
		if (CapRenderManagerInstance != null)
		{
			DontDestroyOnLoad(CapRenderManagerInstance);
			CapRenderManagerInstance.SetActive(false);
		}
	} //init
	
	/// <summary>
	/// Redraws every uniform texture and sets the pitcher and batter body types, pausing one frame
	/// between steps so the eight steps run over successive frames. While the HUD reports paused it
	/// waits with yield return null, otherwise until the end of each frame. Needs Init finished,
	/// since Pitcher and Batter are used directly.
	/// </summary>
	public IEnumerator UpdateTeamsOnStartOfInning(GameData activeGame)
	{
        if (HUDController.Instance.IsPaused)
        {
            UpdateRunnerTexture(activeGame.BattingTeamUniform);
            yield return null;
            UpdateHelmetTexture(activeGame.BattingTeamUniform);
            yield return null;
            UpdateEnemyTeam(activeGame.PitchingTeamUniform);
            yield return null;
            UpdateEnemyCapTexture(activeGame.PitchingTeamUniform);
            yield return null;
            UpdatePitcherTexture(activeGame.PitchingTeamUniform, activeGame.PitcherToUseForUniformTexture);
            yield return null;
            // PitcherToUseForUniformTexture drives both the pitcher's uniform and its body type,
            // so the texture and the model match.
            Pitcher.SetBodyType(activeGame.PitcherToUseForUniformTexture.BodyType);
            yield return null;
            // The batter is drawn after the pitcher; when textures are shared, both batter and
            // pitcher calls return without drawing and only the body-type changes take effect.
            UpdateBatterTexture(activeGame.BattingTeamUniform, activeGame.BatterData);
            yield return null;
            Batter.SetBodyType(activeGame.BatterData.BodyType);
        }
        else
        {
            UpdateRunnerTexture(activeGame.BattingTeamUniform);
            yield return new WaitForEndOfFrame();
            UpdateHelmetTexture(activeGame.BattingTeamUniform);
            yield return new WaitForEndOfFrame();
            UpdateEnemyTeam(activeGame.PitchingTeamUniform);
            yield return new WaitForEndOfFrame();
            UpdateEnemyCapTexture(activeGame.PitchingTeamUniform);
            yield return new WaitForEndOfFrame();
            UpdatePitcherTexture(activeGame.PitchingTeamUniform, activeGame.PitcherToUseForUniformTexture);
            yield return new WaitForEndOfFrame();
            Pitcher.SetBodyType(activeGame.PitcherToUseForUniformTexture.BodyType);
            yield return new WaitForEndOfFrame();
            UpdateBatterTexture(activeGame.BattingTeamUniform, activeGame.BatterData);
            yield return new WaitForEndOfFrame();
            Batter.SetBodyType(activeGame.BatterData.BodyType);
        }

        // hide network progress once everything is done.
        if (NetworkPopupsManager.Instance != null)
        {
            NetworkPopupsManager.Instance.ChangeBackground(false);
            NetworkPopupsManager.Instance.HideNetworkProgress();
        }

	}// UpdateTeamsOnStartOfInning
	
    
	/// <summary>
	/// Changes the render textures for Batter and Runners, spread over several frames.
	/// </summary>
	/// <param name="activeGame">Active game.</param>
	public IEnumerator AndroidUpdateTeamsOnStartOfPlay(GameData activeGame)
	{
        UpdateBatterTexture(activeGame.BattingTeamUniform, activeGame.BatterData);
		yield return new WaitForEndOfFrame();
        Batter.SetBodyType(activeGame.BatterData.BodyType);
		yield return new WaitForEndOfFrame();
		// One draw covers all three runners, since they share RunnerMaterialInstance and its
		// texture.
		UpdateRunnerTexture(activeGame.BattingTeamUniform);
		yield return new WaitForEndOfFrame();
		// A runner's body type changes only when that base is occupied; an empty base leaves that
		// runner on its previous body type.
		if (activeGame.PlayerOnFirstData != null)
		{
			FirstBaseRunner.SetBodyType(activeGame.PlayerOnFirstData.BodyType);
		}
		yield return new WaitForEndOfFrame();
		if (activeGame.PlayerOnSecondData != null)
		{
			SecondBaseRunner.SetBodyType(activeGame.PlayerOnSecondData.BodyType);
		}
		yield return new WaitForEndOfFrame();
		if (activeGame.PlayerOnThirdData != null)
		{
			ThirdBaseRunner.SetBodyType(activeGame.PlayerOnThirdData.BodyType);
		}
		yield return new WaitForEndOfFrame();

	}
    /// <summary>
    /// Same batter and runner updates as AndroidUpdateTeamsOnStartOfPlay but in one frame, and
    /// without redrawing the runner texture, so runners keep whatever UpdateRunnerTexture last
    /// drew.
    /// </summary>
    public void UpdateTeamsOnStartOfPlay(GameData activeGame)
    {
        UpdateBatterTexture(activeGame.BattingTeamUniform, activeGame.BatterData);
        Batter.SetBodyType(activeGame.BatterData.BodyType);
        if (activeGame.PlayerOnFirstData != null)
        {
            FirstBaseRunner.SetBodyType(activeGame.PlayerOnFirstData.BodyType);
        }
        if (activeGame.PlayerOnSecondData != null)
        {
            SecondBaseRunner.SetBodyType(activeGame.PlayerOnSecondData.BodyType);
        }
        if (activeGame.PlayerOnThirdData != null)
        {
            ThirdBaseRunner.SetBodyType(activeGame.PlayerOnThirdData.BodyType);
        }
    }

	public void UpdatePitcher(GameData activeGame)
	{
        // Redraws only the pitcher texture and swaps the pitcher's body model, leaving fielders
        // and caps untouched.
        UpdatePitcherTexture(activeGame.PitchingTeamUniform, activeGame.PitcherToUseForUniformTexture);
		Pitcher.SetBodyType(activeGame.PitcherToUseForUniformTexture.BodyType);
	}
	
    /// <summary>
    /// Redraws only the render textures whose GPU resource has been lost (IsCreated false), for
    /// example after the graphics context is lost, using the current game's uniforms. When textures
    /// are shared, the batter and pitcher checks test the runner and fielder objects, and their
    /// update methods return without drawing.
    /// </summary>
    public void RefreshPlayerTextures(GameData activeGame)
    {
        if (!runnerTexture.IsCreated())
        {
            UpdateRunnerTexture(activeGame.BattingTeamUniform);
        }
        if (!batterTexture.IsCreated())
        {
            UpdateBatterTexture(activeGame.BattingTeamUniform, activeGame.BatterData);
        }
        if (!fielderTexture.IsCreated())
        {
            UpdateEnemyTeam(activeGame.PitchingTeamUniform);
        }
        if (!pitcherTexture.IsCreated())
        {
            UpdatePitcherTexture(activeGame.PitchingTeamUniform, activeGame.PitcherToUseForUniformTexture);
        }
        if (!helmetTexture.IsCreated())
        {
            UpdateHelmetTexture(activeGame.BattingTeamUniform);
        }
        if (!enemyCapTexture.IsCreated())
        {
            UpdateEnemyCapTexture(activeGame.PitchingTeamUniform);
        }
    }
	
	//----- Private Methods ---------------------------------------------
	
	private Player InstantiatePlayer(GameObject playerPrefab, string name, Material outfitMaterial, GameObject hatObject, bool multipleBodyTypes)
	{
		// The player object survives scene loads; its models and hat are handed over through
		// AddBodyType and SetHat on Player.
		GameObject playerObj = (GameObject)Instantiate(playerPrefab);
        DontDestroyOnLoad(playerObj);
		playerObj.name			= name;
		
		Player play				= playerObj.GetComponent<Player>();
		// Every player gets the Short model; the other four are added only when multipleBodyTypes
		// is true, and Average is then selected as the starting body type.
		play.AddBodyType(InstantiatePlayerModel(EBodyType.Short, outfitMaterial));

		if (multipleBodyTypes)
		{
			play.AddBodyType(InstantiatePlayerModel(EBodyType.Skinny, outfitMaterial));
			play.AddBodyType(InstantiatePlayerModel(EBodyType.Average, outfitMaterial));
			play.AddBodyType(InstantiatePlayerModel(EBodyType.Fat, outfitMaterial));
			play.AddBodyType(InstantiatePlayerModel(EBodyType.Muscular, outfitMaterial));
		}
		play.SetBodyType(EBodyType.Average);
		play.SetHat(hatObject);

		return play;
	}
	
	private PlayerModelInfo InstantiatePlayerModel(EBodyType bodyType, Material material)
	{
		// The enum value is the array index, so it must fall inside the five slots and point at a
		// loaded prefab.
		GameObject playerModelObj = (GameObject)Instantiate(playerModelPrefabs[(int)bodyType]);
		PlayerModelInfo modelInfo = playerModelObj.GetComponent<PlayerModelInfo>();

        // The adapter is parented to the right wrist with identity local position, rotation and
        // scale, so it follows the hand exactly; its first child becomes the ball-carrying point,
        // so the adapter prefab needs at least one child.
        GameObject RightHandBallObj = (GameObject)Instantiate(HandToBallAdapterPrefab);
        RightHandBallObj.transform.parent = modelInfo.RightWrist;
        RightHandBallObj.transform.localPosition = Vector3.zero;
        RightHandBallObj.transform.localRotation = Quaternion.identity;
        RightHandBallObj.transform.localScale = Vector3.one;
        Transform RightHandBallPoint = RightHandBallObj.transform.GetChild(0);

        modelInfo.BallCarryingPoint = RightHandBallPoint;

		// A null material keeps the model prefab's own materials; otherwise every skinned renderer
		// in the model, children included, is given the group's material so the whole body shows
		// that group's texture.
		if (material != null)
		{
			SkinnedMeshRenderer[] renderers = playerModelObj.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (SkinnedMeshRenderer rend in renderers)
			{
				rend.material = material;
			}
		}
		return modelInfo;
	}
    /// <summary>
    /// The pitcher is toggled twice, once directly and once through DefendingPlayers, each time
    /// with the same value. DefendingPlayers must already exist, since its Count is read without a
    /// null check.
    /// </summary>
    public void SetPlayersActive(bool active)
    {
        if (Pitcher != null)
        {
            Pitcher.gameObject.SetActive(active);
        }

        for (int i = 0; i < DefendingPlayers.Count; i++)
        {
            if (DefendingPlayers[i] != null)
            {
                DefendingPlayers[i].gameObject.SetActive(active);
            }
        }

        if (Batter != null)
        {
            Batter.gameObject.SetActive(active);
        }

        if (FirstBaseRunner != null)
        {
            FirstBaseRunner.gameObject.SetActive(active);
        }

        if (SecondBaseRunner != null)
        {
            SecondBaseRunner.gameObject.SetActive(active);
        }

        if (ThirdBaseRunner != null)
        {
            ThirdBaseRunner.gameObject.SetActive(active);
        }
    }
	/// <summary>
	/// Returns a new cap per call; only the first MeshRenderer found in the prefab's children gets
	/// the material, so the prefab must contain one.
	/// </summary>
	public GameObject GetCap(Material material)
	{
		GameObject hatObj = (GameObject)Instantiate(HatPrefab);
		MeshRenderer hatRend			= hatObj.GetComponentInChildren<MeshRenderer>();
		hatRend.material				= material;
		return hatObj;
	}
	
	/// <summary>
	/// Same as GetCap but from HelmetPrefab; every helmet shares the material passed in.
	/// </summary>
	public GameObject GetHelmet(Material material)
	{
		GameObject helmetObj			= (GameObject)Instantiate(HelmetPrefab);
		MeshRenderer helmetRend			= helmetObj.GetComponentInChildren<MeshRenderer>();
		helmetRend.material				= material;
		return helmetObj;
	}
	
	/// <summary>
	/// A fresh glove for each fielder, with the prefab's materials unchanged.
	/// </summary>
	public GameObject GetGlove()
	{
		GameObject gloveObj				= (GameObject)Instantiate(GlovePrefab);
		return gloveObj;
	}
	
	//-----
	
	public void UpdateBatterTexture(UniformData uniform, PlayerData player)
	{
		// Bakes the batter's uniform, skin tone and jersey number into batterTexture. A null
		// uniform or player logs an error and draws nothing; shared textures or a missing render
		// manager return silently.
		if (uniform == null)
		{
			Debug.LogError("PlayerOutfitManager.UpdateBatterTexture: uniform is null!");
			return;
		}
		if (player == null)
		{
			Debug.LogError("PlayerOutfitManager.UpdateBatterTexture: player is null!");
			return;
		}
		
		if (UseSeparateBatterPitcherTexture == false)
			return;
		
		if (PlayerRenderManagerInstance == null)
			return;
		
		// Recreates the GPU resource if it was lost, so the bake has a target.
		if (!batterTexture.IsCreated())
		{
			batterTexture.Create();
		}
		// The render manager is active only during the draw: activate, Init, set every layer,
		// bake, deactivate. Each Update method repeats this full sequence because the same manager
		// object serves batter, runner, pitcher and fielders.
		PlayerRenderManagerInstance.SetActive(true);
		
		TextureRenderManager renderMan	= PlayerRenderManagerInstance.GetComponent<TextureRenderManager>();
		renderMan.Init();
		
		// SkinTone is used directly as an index into the three SkinToneColors entries, so values
		// must stay between 0 and 2.
		SetLayerTextureAndColor(renderMan,	LAYER_Skin,				"Outfits/Batter_Skin",								SkinToneColors[player.SkinTone]);
		renderMan.SetOverlayColor(			LAYER_JerseyGeneral,	uniform.JerseyGeneralColor32);
		renderMan.SetOverlayColor(			LAYER_JerseySleeves,	uniform.JerseySleevesColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim1,		"Outfits/Jersey_"+uniform.JerseyTrim1,				uniform.JerseyTrim1Color32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim2,		"Outfits/Jersey_"+uniform.JerseyTrim2,				uniform.JerseyTrim2Color32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim3,		"Outfits/Jersey_"+uniform.JerseyTrim3,				uniform.JerseyTrim3Color32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim4,		"Outfits/Jersey_"+uniform.JerseyTrim4,				uniform.JerseyTrim4Color32);
		renderMan.SetOverlayColor(			LAYER_UndershirtSleeves,uniform.UndershirtSleevesColor32);
		renderMan.SetOverlayColor(			LAYER_PantsGeneral,		uniform.PantsGeneralColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_PantsTrim,		"Outfits/Pants_"+uniform.PantsStyle,				uniform.PantsPinstripesOrTrimColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_LogoBack,			"Outfits/Logo_Back_"+uniform.JerseyLogoStyle,		uniform.JerseyLogoOutlineColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_LogoFront,		"Outfits/Logo_Front_"+uniform.JerseyLogoStyle,		uniform.JerseyLogoColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_Misc,				"Outfits/Batter_Misc",								Color.white);
		// The number is passed as a string, e.g. JerseyNumber 23 becomes "23", and its fill and
		// outline colors are set next.
		renderMan.SetPlayerNumber(player.JerseyNumber.ToString());
		renderMan.SetNumberColor(uniform.JerseyNumberColor32, uniform.JerseyNumberOutlineColor32);
		
		// Writes the composed layers into batterTexture, which BatterMaterialInstance already
		// displays.
		renderMan.GetCombinedTexture(batterTexture);
		
		PlayerRenderManagerInstance.SetActive(false);
	}
	
	/// <summary>
	/// Bakes one uniform for all three runners into runnerTexture, and when textures are shared
	/// also for the batter. A null uniform logs an error; a missing render manager returns
	/// silently.
	/// </summary>
	public void UpdateRunnerTexture(UniformData uniform)
	{
		if (uniform == null)
		{
			Debug.LogError("PlayerOutfitManager.UpdateRunnerTexture: uniform is null!");
			return;
		}

		if (PlayerRenderManagerInstance == null)
			return;
		
		if (!runnerTexture.IsCreated())
		{
			runnerTexture.Create();
		}
		PlayerRenderManagerInstance.SetActive(true);
		
		TextureRenderManager renderMan	= PlayerRenderManagerInstance.GetComponent<TextureRenderManager>();
		renderMan.Init();
		
		//always use tone 0 for the Runner, since it's never on screen for more than 1 frame
		SetLayerTextureAndColor(renderMan,	LAYER_Skin,				"Outfits/Batter_Skin",								SkinToneColors[0]);
		renderMan.SetOverlayColor(			LAYER_JerseyGeneral,	uniform.JerseyGeneralColor32);
		renderMan.SetOverlayColor(			LAYER_JerseySleeves,	uniform.JerseySleevesColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim1,		"Outfits/Jersey_"+uniform.JerseyTrim1,				uniform.JerseyTrim1Color32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim2,		"Outfits/Jersey_"+uniform.JerseyTrim2,				uniform.JerseyTrim2Color32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim3,		"Outfits/Jersey_"+uniform.JerseyTrim3,				uniform.JerseyTrim3Color32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim4,		"Outfits/Jersey_"+uniform.JerseyTrim4,				uniform.JerseyTrim4Color32);
		renderMan.SetOverlayColor(			LAYER_UndershirtSleeves,uniform.UndershirtSleevesColor32);
		renderMan.SetOverlayColor(			LAYER_PantsGeneral,		uniform.PantsGeneralColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_PantsTrim,		"Outfits/Pants_"+uniform.PantsStyle,				uniform.PantsPinstripesOrTrimColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_LogoBack,			"Outfits/Logo_Back_"+uniform.JerseyLogoStyle,		uniform.JerseyLogoOutlineColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_LogoFront,		"Outfits/Logo_Front_"+uniform.JerseyLogoStyle,		uniform.JerseyLogoColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_Misc,				"Outfits/Batter_Misc",								Color.white);
		// Runners get colors on the two number layers but no SetPlayerNumber call, unlike the
		// batter and pitcher.
		renderMan.SetOverlayColor(			LAYER_NumberBack,		uniform.JerseyNumberOutlineColor32);
		renderMan.SetOverlayColor(			LAYER_NumberFront,		uniform.JerseyNumberColor32);
		
		renderMan.GetCombinedTexture(runnerTexture);
		
		PlayerRenderManagerInstance.SetActive(false);
	}
	
	/// <summary>
	/// Bakes the batting team's helmet into helmetTexture, worn by the batter and all runners.
	/// </summary>
	public void UpdateHelmetTexture(UniformData uniform)
	{
		if (uniform == null)
		{
			Debug.LogError("PlayerOutfitManager.UpdateHelmetTexture: uniform is null!");
			return;
		}

		if (HelmetRenderManagerInstance == null)
			return;
		
		if (!helmetTexture.IsCreated())
		{
			helmetTexture.Create();
		}
		HelmetRenderManagerInstance.SetActive(true);
		
		TextureRenderManager renderMan	= HelmetRenderManagerInstance.GetComponent<TextureRenderManager>();
		renderMan.Init();
		
		// The base layer is always white; the other three take the cap colors from the uniform, so
		// helmets match the team's cap colors.
		renderMan.SetOverlayColor(	HELMET_Base,	Color.white);
		renderMan.SetOverlayColor(	HELMET_General,	uniform.CapGeneralColor32);
		renderMan.SetOverlayColor(	HELMET_Brim,	uniform.CapBrimColor32);
		renderMan.SetOverlayColor(	HELMET_Logo,	uniform.CapLogoColor32);
		
		renderMan.GetCombinedTexture(helmetTexture);
		
		HelmetRenderManagerInstance.SetActive(false);
	}
	
	//----- Private -------------------------------------
	
	private void SetLayerTextureAndColor(TextureRenderManager renderMan, int layer, string textureName, Color32 color)
	{
		// Loads a Texture2D by Resources path, e.g. "Outfits/Pants_" plus uniform.PantsStyle. If
		// found, the layer gets both the texture and the tint; if not, only the tint is set, to
		// zero alpha, and the layer's texture slot is left as it was.
		Texture tex			= (Texture)Resources.Load(textureName, typeof(Texture2D));
		if (tex != null)
		{
			renderMan.SetOverlayTexture(layer, tex);
			renderMan.SetOverlayColor(layer, color);
		}
		else
		{
			renderMan.SetOverlayColor(layer, new Color32(0, 0, 0, 0));
		}
	}

	//----- Enemy Team ---------------------------------
	
	public void UpdatePitcherTexture(UniformData uniform, PlayerData player)
	{
		// Same flow as UpdateBatterTexture but draws into pitcherTexture with the pitcher skin and
		// misc textures, and mirrors the logo and number for a left-handed player.
		if (uniform == null)
		{
			Debug.LogError("PlayerOutfitManager.UpdateBatterTexture: uniform is null!");
			return;
		}
		if (player == null)
		{
			Debug.LogError("PlayerOutfitManager.UpdateBatterTexture: player is null!");
			return;
		}
		
		if (UseSeparateBatterPitcherTexture == false)
			return;
		
		if (PlayerRenderManagerInstance == null)
			return;
		
		if (!pitcherTexture.IsCreated())
		{
			pitcherTexture.Create();
		}
		PlayerRenderManagerInstance.SetActive(true);
		
		TextureRenderManager renderMan	= PlayerRenderManagerInstance.GetComponent<TextureRenderManager>();
		renderMan.Init();
		
		SetLayerTextureAndColor(renderMan,	LAYER_Skin,				"Outfits/Pitcher_Skin",						SkinToneColors[player.SkinTone]);
		renderMan.SetOverlayColor(			LAYER_JerseyGeneral,	uniform.JerseyGeneralColor32);
		renderMan.SetOverlayColor(			LAYER_JerseySleeves,	uniform.JerseySleevesColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim1,		"Outfits/Jersey_"+uniform.JerseyTrim1,		uniform.JerseyTrim1Color32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim2,		"Outfits/Jersey_"+uniform.JerseyTrim2,		uniform.JerseyTrim2Color32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim3,		"Outfits/Jersey_"+uniform.JerseyTrim3,		uniform.JerseyTrim3Color32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim4,		"Outfits/Jersey_"+uniform.JerseyTrim4,		uniform.JerseyTrim4Color32);
		renderMan.SetOverlayColor(			LAYER_UndershirtSleeves,uniform.UndershirtSleevesColor32);
		renderMan.SetOverlayColor(			LAYER_PantsGeneral,		uniform.PantsGeneralColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_PantsTrim,		"Outfits/Pants_"+uniform.PantsStyle,		uniform.PantsPinstripesOrTrimColor32);
		//logo will be mirrored
		if (player.Handedness == EHandedness.Left)
		{
			// The normal logo layers are not set in this branch; only the mirror layers carry the
			// logo.
			SetLayerTextureAndColor(renderMan,	LAYER_LogoBackMirror,	"Outfits/Logo_Back_"+uniform.JerseyLogoStyle,		uniform.JerseyLogoOutlineColor32);
			SetLayerTextureAndColor(renderMan,	LAYER_LogoFrontMirror,	"Outfits/Logo_Front_"+uniform.JerseyLogoStyle,		uniform.JerseyLogoColor32);
			renderMan.SetNumberMirror(true);
		}
		else
		{
			SetLayerTextureAndColor(renderMan,	LAYER_LogoBack,			"Outfits/Logo_Back_"+uniform.JerseyLogoStyle,	uniform.JerseyLogoOutlineColor32);
			SetLayerTextureAndColor(renderMan,	LAYER_LogoFront,		"Outfits/Logo_Front_"+uniform.JerseyLogoStyle,	uniform.JerseyLogoColor32);
		}
		// The misc layer uses the pitcher texture, as do fielders, while batter and runners use
		// the batter one.
		SetLayerTextureAndColor(renderMan,	LAYER_Misc,				"Outfits/Pitcher_Misc",						Color.white);
		renderMan.SetPlayerNumber(player.JerseyNumber.ToString());
		renderMan.SetNumberColor(uniform.JerseyNumberColor32, uniform.JerseyNumberOutlineColor32);
		
		renderMan.GetCombinedTexture(pitcherTexture);
		
		PlayerRenderManagerInstance.SetActive(false);
	}
	
	
	/// <summary>
	/// Bakes the pitching team's single fielder uniform into fielderTexture, shared by all eight
	/// fielders and, when textures are shared, by the pitcher. Skin tone 0 and number colors are
	/// used, with no actual number set.
	/// </summary>
	public void UpdateEnemyTeam(UniformData uniform)
	{
		if (PlayerRenderManagerInstance == null)
			return;
		
		if (!fielderTexture.IsCreated())
		{
			fielderTexture.Create();
		}
		PlayerRenderManagerInstance.SetActive(true);
		
		TextureRenderManager renderMan	= PlayerRenderManagerInstance.GetComponent<TextureRenderManager>();
		renderMan.Init();
		
		SetLayerTextureAndColor(renderMan,	LAYER_Skin,				"Outfits/Pitcher_Skin",						SkinToneColors[0]);
		renderMan.SetOverlayColor(			LAYER_JerseyGeneral,	uniform.JerseyGeneralColor32);
		renderMan.SetOverlayColor(			LAYER_JerseySleeves,	uniform.JerseySleevesColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim1,		"Outfits/Jersey_"+uniform.JerseyTrim1,		uniform.JerseyTrim1Color32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim2,		"Outfits/Jersey_"+uniform.JerseyTrim2,		uniform.JerseyTrim2Color32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim3,		"Outfits/Jersey_"+uniform.JerseyTrim3,		uniform.JerseyTrim3Color32);
		SetLayerTextureAndColor(renderMan,	LAYER_JerseyTrim4,		"Outfits/Jersey_"+uniform.JerseyTrim4,		uniform.JerseyTrim4Color32);
		renderMan.SetOverlayColor(			LAYER_UndershirtSleeves,uniform.UndershirtSleevesColor32);
		renderMan.SetOverlayColor(			LAYER_PantsGeneral,		uniform.PantsGeneralColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_PantsTrim,		"Outfits/Pants_"+uniform.PantsStyle,		uniform.PantsPinstripesOrTrimColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_LogoBack,			"Outfits/Logo_Back_"+uniform.JerseyLogoStyle,	uniform.JerseyLogoOutlineColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_LogoFront,		"Outfits/Logo_Front_"+uniform.JerseyLogoStyle,	uniform.JerseyLogoColor32);
		SetLayerTextureAndColor(renderMan,	LAYER_Misc,				"Outfits/Pitcher_Misc",						Color.white);
		renderMan.SetOverlayColor(			LAYER_NumberBack,		uniform.JerseyNumberOutlineColor32);
		renderMan.SetOverlayColor(			LAYER_NumberFront,		uniform.JerseyNumberColor32);
		
		renderMan.GetCombinedTexture(fielderTexture);
		
		PlayerRenderManagerInstance.SetActive(false);
	}
	
	/// <summary>
	/// Bakes the pitching team's cap into enemyCapTexture, worn through EnemyCapMaterialInstance by
	/// the pitcher and every fielder. A null uniform logs an error; a missing render manager
	/// returns silently.
	/// </summary>
	public void UpdateEnemyCapTexture(UniformData uniform)
	{
		if (uniform == null)
		{
			Debug.LogError("PlayerOutfitManager.UpdateEnemyCapTexture: uniform is null!");
			return;
		}

		if (CapRenderManagerInstance == null)
			return;
		
		if (!enemyCapTexture.IsCreated())
		{
			enemyCapTexture.Create();
		}
		CapRenderManagerInstance.SetActive(true);
		
		TextureRenderManager renderMan	= CapRenderManagerInstance.GetComponent<TextureRenderManager>();
		renderMan.Init();
		
		//the player renderer overlays all 4 colors, so layer 0 is not used
		renderMan.SetOverlayColor(	HELMET_General,	uniform.CapGeneralColor32);
		renderMan.SetOverlayColor(	HELMET_Brim,	uniform.CapBrimColor32);
		renderMan.SetOverlayColor(	HELMET_Logo,	uniform.CapLogoColor32);
		
		// Only the three layers set above are given colors before the bake into enemyCapTexture.
		renderMan.GetCombinedTexture(enemyCapTexture);
		
		CapRenderManagerInstance.SetActive(false);
	}
}
