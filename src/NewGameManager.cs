/*
 * Runs one flight, from setup to result, as a singleton. Start picks the plane, instantiates the
 * world's level prefab, chooses Normal or Endless and resets. StartGame and the restart methods
 * then call ResetGame followed by BeginGame, which spawns the plane and smoke and opens the run.
 * The isGameOver, isPaused and isFinish flags gate Update, background pausing and the finish
 * sequence. A crash or fall records distance and attempts, then after half a real second hands
 * over to GameControl's continue or result screen; touching the finish slows time, unlocks worlds
 * and shows the finish screen five real seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewGameManager : Singleton<NewGameManager> {
    public enum GameMode
    {
        Normal,
        Endless
    }

    public WorldProperty worldProperty { get; private set; }

    public PlaneProperty planeProperty { get; private set; }
    public PlaneControl player { get; private set; }
    public PlaneParticles smoke { get; private set; }

    public LevelData levelData { get; private set; }
    public LevelManager levelManager { get; private set; }

    public Transform layerPlayer;
    public Transform layerSmoke;
    public Transform layerLevel;

    public GameMode gameMode { get; private set; }

    [SerializeField]
    private PositionLine positionLine;
    [SerializeField]
    private InGameText ingameText;
    [SerializeField]
    private FinishFireworks finishfirework;
    [SerializeField]
    private CoinEffect coinEffect;

    /// <summary>
    /// Starts true, so Update and background pausing stay idle until BeginGame opens a run.
    /// </summary>
    private bool isGameOver = true;
    private bool isPaused = false;
    private bool isFinish = false;

    private int lastDistance = 0;
    private int bestDistance = 0;
    private int attemp;

    /// <summary>
    /// Deaths in the current run. It indexes the resurrection prices and Resurrect does not reset
    /// it, so each revive costs the next price.
    /// </summary>
    private int deathCount;
    private int coinscollected;
    /// <summary>
    /// Distance of the run's first life only, because CheckDistance sets it only while deathCount
    /// is still 0.
    /// </summary>
    private int bestFly;
    private float playtime;

    public int LastDistance { get { return lastDistance; } }
    public int BestDistance { get { return bestDistance; } }
    public int Attemp { get { return attemp; } }		
    public int InProgressDistance { get { return (int)levelManager.TotalDistance; } }
    /// <summary>
    /// Read after a death: with deathCount 1 it returns resurrectRate[0], with deathCount 2 it
    /// returns resurrectRate[1].
    /// </summary>
    public int GetNextResurrectPrice { get { return levelData.resurrectRate[deathCount-1]; } }

    /// <summary>
    /// With three prices, deaths 1 to 3 may resurrect and the fourth death goes to the result
    /// screen.
    /// </summary>
    public bool IsCanResurrect { get { return (deathCount <= levelData.resurrectRate.Length); } }
    public bool IsGameOver { get { return isGameOver; } }
    public bool IsInGameplay { get; private set; }
    public bool IsPaused
    {
        get { return isPaused; }
        set
        {
            isPaused = value;
            // Pausing freezes scaled time, so physics and time-driven obstacles stop; the
            // recording pauses and resumes along with it.
            Time.timeScale = isPaused ? 0 : 1;

            if (isPaused)
            {
                GarnoviaEveryplay.Instance.PauseRecording();
            }
            else
            {
                GarnoviaEveryplay.Instance.ResumeRecording();
            }

        }
    }

    /// <summary>
    /// Extra run data handed to the achievement update at the end of a run. It is cleared on every
    /// ResetGame.
    /// </summary>
    public Dictionary<string, object> gameplayTag = new Dictionary<string, object>();

    private GameUIInGame gameUIInGame;

    void Awake ()
    {
        Singleton<NewGameManager>.Instance = this;
	}

	void Start () {
        gameUIInGame = GameUI<GameUIInGame>.Instance;
		// The order matters: SetPlane supplies the prefabs InitPlayer uses, SetWorld creates the
		// levelData that SetGameMode reads, and ResetGame restarts the levelManager that
		// SetGameMode picks.
		SetPlane();
		SetWorld();
        SetGameMode();
		ResetGame();
	}

	public void SetWorld () {
		GameData gameData	    = Singleton<GameData>.Instance;
		// Removes the previous world's level objects before the new prefab is instantiated under
		// the same parent.
		DestroyChild(layerLevel);

        worldProperty           = gameData.GetWorld(gameData.playerData.WorldID);
		levelData				= InstantiateAsChild(worldProperty.levelData.gameObject, layerLevel, Vector3.zero, Quaternion.identity).GetComponent<LevelData>();
	}

    public void SetGameMode()
    {
        // Normal is chosen only while the world has worlds to unlock and its Cleared achievement
        // is unset. A world with no unlock IDs, or one already cleared, always plays Endless.
        if (worldProperty.unlockNextWorldID.Length > 0 && !Singleton<GameData>.Instance.GetAchievement("Cleared" + worldProperty.worldName, false))
        {
            gameMode = GameMode.Normal;

            levelData.levelNormal.gameObject.SetActive(true);
            levelData.levelEndless.gameObject.SetActive(false);
            levelManager = levelData.levelNormal;
        }
        else
        {
            gameMode = GameMode.Endless;

            levelData.levelEndless.gameObject.SetActive(true);
            levelData.levelNormal.gameObject.SetActive(false);
            levelManager = levelData.levelEndless;
        }
    }

    public void ResetGame () {
        DestroyPlayer();

        gameplayTag.Clear();

		levelManager.Restart();
        
		SetInGameUI(false);

        isGameOver  = true;
        // This writes the field, not the IsPaused property, so time scale and recording are left
        // alone; BeginGame sets the property afterwards.
        isPaused    = false;
        IsInGameplay = false;

        isFinish        = false;
	}

	private void BeginGame () {
		InitPlayer();
		player.Restart();
		smoke.PlayParticle();

		// The saved best and attempt count load before SetInGameUI, which displays them. Attempts
		// default to 1 on a first play.
		bestDistance		= Singleton<GameData>.Instance.GetStatus("BestDistance" + worldProperty.worldName, 0);
		attemp				= Singleton<GameData>.Instance.GetStatus("Attemp" + worldProperty.worldName, 1);
        
		SetInGameUI(true);

        playtime            = 0f;
        deathCount          = 0;
        coinscollected      = 0;
        bestFly             = 0;

		isGameOver			= false;
        // Set through the property, so Time.timeScale returns to 1 after a pause.
        IsPaused            = false;
        IsInGameplay = true;
		isFinish			= false;

		SoundManager.PlayBGM("Gameplay" + GameOption.OptionBGMID);
	}

    public void Resurrect()
    {
        // Charges the price for the current deathCount before the plane is revived.
        PayResurrection(GetNextResurrectPrice);

        smoke.PlayParticle();

        SetInGameUI(true);
        player.Resurrect();

        isGameOver          = false;

        SoundManager.UnpauseBGM();

        GarnoviaEveryplay.Instance.ResumeRecording();
    }

	public void StartGame () {
        AchievementManager.Instance.UpdatePlay(1);
        Singleton<GameAnalyticsManager>.Instance.PlayerPlaneUsed(planeProperty);

        SetGameMode();

		ResetGame();
		BeginGame();

        GarnoviaEveryplay.Instance.StartRecording();
	}

    public void RestartGameFromPause()
    {
        GarnoviaEveryplay.Instance.StopRecording();
        // Ends the recording now. The reset and the new run happen only inside the ad callback.
        OnPlayerSurrender();

        // Unlike StartGame, this path does not choose the mode again or count a new play.
        Singleton<GameControl>.Instance.ChartboostsShowAdsInGame(() =>
        {
            ResetGame();
            BeginGame();

            GarnoviaEveryplay.Instance.StartRecording();
        });
    }

    public void RestartGameFromFinish()
    {
        AchievementManager.Instance.UpdatePlay(1);
        Singleton<GameAnalyticsManager>.Instance.PlayerPlaneUsed(planeProperty);

		Singleton<GameControl>.Instance.ChartboostsShowAdsInGame(()=>{
            // Chosen again, as in StartGame: a world cleared in the last run plays Endless.
            SetGameMode();
            ResetGame();
            BeginGame();

            GarnoviaEveryplay.Instance.StartRecording();
        });
    }

    public void ExitFromGame()
    {
        Singleton<GameControl>.Instance.ChartboostsShowAdsInGame(() =>
        {
            // Resets without BeginGame, so isGameOver stays true and no run is live until
            // StartGame.
            ResetGame();
            SoundManager.PlayBGM("Gameplay" + GameOption.OptionBGMID);
        });
    }

    public void SetPlane()
    {
        int planeID = Singleton<GameData>.Instance.playerData.PlaneID;
        // Scans every plane, and the last one with a matching ID wins. With no match,
        // planeProperty keeps its previous value.
        foreach (PlaneProperty plane in Singleton<GameData>.Instance.planeData.planeProperty)
        {
            if (plane.planeID == planeID) planeProperty = plane;
        }
    }

    public void InitPlayer()
    {
        player = InstantiateAsChild(planeProperty.plane.gameObject, layerPlayer, Vector3.zero, Quaternion.identity).GetComponent<PlaneControl>();
        // The smoke sits at local z -0.4 inside its layer.
        smoke = InstantiateAsChild(planeProperty.smoke.gameObject, layerSmoke, Vector3.back * 0.4f, Quaternion.identity).GetComponent<PlaneParticles>();
    }

    public void DestroyPlayer()
    {
        DestroyChild(layerPlayer);
        DestroyChild(layerSmoke);
    }

    private void SetInGameUI(bool isShow)
    {
        // Normal mode shows the attempt and unlock-distance text, and Endless hides it. Hiding
        // clears both the position line and the text.
        if (isShow)
        {
            positionLine.Show(bestDistance);

            if (gameMode == GameMode.Normal)
            {
                ingameText.Show(attemp, worldProperty.unlockDistance, worldProperty.unlockNextWorldID);
            }

            if (gameMode == GameMode.Endless)
            {
                ingameText.Hide();
            }
        }
        else
        {
            positionLine.Hide();
            ingameText.Hide();
        }
    }

    /// <summary>
    /// Deducts the price from the coins and saves at once, so the spend is stored before the revive plays out.
    /// </summary>
    public void PayResurrection (int price = 1) {
        
        AchievementManager.Instance.UpdateBuy(price);

		Singleton<GameData>.Instance.playerData.Coins -= price;
        
		Singleton<GameData>.Instance.Save();
	}

	/// <summary>
	/// Each coin spawns an effect at the plane and adds coinCollectRate to both the run total and
	/// the saved balance, then saves at once.
	/// </summary>
	public void CollectCoin () {    
        ((Instantiate(coinEffect.gameObject, player.transform.position, Quaternion.identity) as GameObject).GetComponent<CoinEffect>()).Set(levelData.coinCollectRate);  
        coinscollected += levelData.coinCollectRate;

		Singleton<GameData>.Instance.playerData.Coins += levelData.coinCollectRate;
        
		Singleton<GameData>.Instance.Save();
	}

    private void CheckDistance()
    {
        // Using the value itself as the maximum means only negatives change: -5 gives 0, and 120.7
        // gives 120.
        lastDistance = (int)Mathf.Clamp(levelManager.TotalDistance, 0, levelManager.TotalDistance);
        if (deathCount == 0)
        {
            bestFly = lastDistance;
        }

        // A new best is written to status here and reaches storage through the Save that each
        // caller runs afterwards.
        if (lastDistance > bestDistance)
        {
            bestDistance = lastDistance;
            Singleton<GameData>.Instance.SetStatus("BestDistance" + worldProperty.worldName, bestDistance);
        }
    }

	public void OnPlayerCrash(){
        GameObject explosion = InstantiateAsChild(planeProperty.explodeEffect, layerSmoke, player.transform.position, player.transform.rotation);
        Destroy(explosion, 2.0f);

        isGameOver          = true;

        CheckDistance();

        smoke.StopParticle();
        // Incremented after CheckDistance, so bestFly is captured only on the first death.
        deathCount += 1;

        // Attempts are counted at death rather than at start; the attemp field changes only when
        // BeginGame reloads it.
        Singleton<GameData>.Instance.SetStatus("Attemp" + this.worldProperty.worldName, attemp + 1);
        Singleton<GameData>.Instance.Save();

		// DelayAction counts unscaled time, so this half second passes even while time is frozen.
		// Only then is the continue or result screen chosen from IsCanResurrect.
		StartCoroutine(DelayAction(0.5f, ()=>{
            GarnoviaEveryplay.Instance.PauseRecording();
            if (IsCanResurrect)
            {
                Singleton<GameControl>.Instance.Continue();
            }else
            {
                GarnoviaEveryplay.Instance.StopRecording();
                Singleton<GameControl>.Instance.Result();
            } 
            // On a crash the music pauses inside the delay, whereas a fall pauses it at once.
            SoundManager.PauseBGM(0.2f);
        }));

        SetInGameUI(false); 
	}

    public void OnPlayerFallDead()
    {
        isGameOver = true;

        CheckDistance();

        smoke.StopParticle();
        deathCount += 1;

        Singleton<GameData>.Instance.SetStatus("Attemp" + this.worldProperty.worldName, attemp + 1);
        Singleton<GameData>.Instance.Save();

        SoundManager.PauseBGM(0.2f);

        StartCoroutine(DelayAction(0.5f, () =>
        {
            GarnoviaEveryplay.Instance.PauseRecording();
            if (IsCanResurrect)
            {
                Singleton<GameControl>.Instance.Continue();
            }
            else
            {
                GarnoviaEveryplay.Instance.StopRecording();
                Singleton<GameControl>.Instance.Result();
            } 
        }));

        SetInGameUI(false); 
    }

    public void OnPlayerTouchFinish()
    {
        // Stops repeated trigger contacts from running the finish sequence more than once.
        if (isFinish) return;
        isFinish = true;

        CheckDistance();

        // Achievements and analytics receive the run results before the clear flag and the unlocks
        // are written.
        UpdateStatus();

        // Slow motion for the finish. The delayed actions below use unscaled time, so 3 and 5 are
        // real seconds.
        Time.timeScale      = 0.3f;

        player.finishInvisible = true;
        player.enableAutoPilot = true;

        smoke.Force(true);
        // LevelManager stops moving the scenery, smoke and player while the autopilot flies on.
        levelManager.isTrackingPlayer = false;

		finishfirework.Show();
		SetInGameUI(false);

        SoundManager.PauseBGM(0.2f);
        SoundManager.PlaySFX("FanFare");

        // Marking the world cleared makes the next SetGameMode choose Endless.
        Singleton<GameData>.Instance.SetAchievement("Cleared" + worldProperty.worldName, true);
        // Each unlocked world is added, announced in the achievement popup by its name key, and
        // logged.
        foreach (int unlockID in worldProperty.unlockNextWorldID) 
		{
			Singleton<GameData>.Instance.AddWorld(unlockID);
			string nextWorldNameKey = Singleton<GameData>.Instance.GetWorld(unlockID).worldNameKey;
			GameUI<GameUIAchievementPopup>.Instance.SetUnlockWorld(nextWorldNameKey);
            Singleton<GameAnalyticsManager>.Instance.PlayerWorldUnlocked(Singleton<GameData>.Instance.GetWorld(unlockID), "Play");
		}

        GameUI<GameUIWorldSelection>.Instance.Refresh();

        Singleton<GameControl>.Instance.EnterFinish();
		Singleton<GameData>.Instance.Save();

		StartCoroutine(DelayAction(3, ()=>{
            Time.timeScale = 1;
        }));

		StartCoroutine(DelayAction(5,()=>{
        	Time.timeScale = 1;
            OnPlayerSurrender();

			Singleton<GameControl>.Instance.ShowFinish();
        }));
    }

    public void OnPlayerSurrender()
    {
        GarnoviaEveryplay.Instance.StopRecording();
    }

	public void UpdateStatus()
	{
        AchievementManager.Instance.UpdateResult(bestFly, lastDistance, coinscollected, deathCount, Mathf.FloorToInt(playtime), gameplayTag);
        GameUI<GameUIAchievements>.Instance.Refresh();
        // Analytics receive deathCount - 1, while achievements get the raw count.
        Singleton<GameAnalyticsManager>.Instance.PlayerWorldPlayed(worldProperty, coinscollected, lastDistance, Mathf.FloorToInt(playtime), deathCount - 1, 1); 
        JalnovexChartboost.Instance.ForceCache();
	}

    void Update()
    {
        // Only during a live run: distance is pushed to the UI each frame, and playtime grows with
        // scaled time, so it slows during the finish.
        if (isPaused || isGameOver) return;
        gameUIInGame.Distance = InProgressDistance;

        playtime += Time.deltaTime;
    }

    void OnApplicationPause(bool pause)
    {
		// Going to the background pauses only a live run that is neither paused nor finishing.
		if(pause && (!IsGameOver && !IsPaused && !isFinish))
			Singleton<GameControl>.Instance.PauseWhenHide();
    }

    /// <summary>
    /// Waits on unscaled time and checks at the end of each frame, so it works at timeScale 0 or
    /// 0.3. With a time of 0 the action runs at once, inside StartCoroutine.
    /// </summary>
    private IEnumerator DelayAction(float time, System.Action action)
    {
        float elapsed = 0;

        while (elapsed < time)
        {
            elapsed += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }

        action();
    }

    private void DestroyChild(Transform parent)
    {
        foreach (Transform child in parent)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    private GameObject InstantiateAsChild(GameObject instant, Transform parent, Vector3 position, Quaternion quaternion)
   {
        GameObject clone = Instantiate(instant) as GameObject;

        clone.transform.parent = parent.transform;
        clone.transform.localPosition = position;
        clone.transform.localRotation = quaternion;
        // Position and rotation are taken as local to the parent, and scale is forced to one.
        clone.transform.localScale = Vector3.one;

        return clone;
	}
}
