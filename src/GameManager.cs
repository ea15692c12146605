/*
 * Runs one world's play session. It picks a normal or endless level from the world's cleared
 * state, spawns the player plane and smoke under root transforms, and advances distance and play
 * time while the run is neither paused nor over. Death, finish, resurrection and title calls come
 * from other components. Each of them records bests and attempts in GameData, switches the in-game
 * UI, music and recording, and hands the next screen to GameControl. StartGame and both restart
 * paths go through Restart, which resets every per-run counter and flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Awake fills this only when it is empty, so the first GameManager to wake keeps it.
	/// </summary>
	public static GameManager Instance;
	public int worldID;
	public string worldname = string.Empty;
	/// <summary>
	/// Gathers gameplay flags for AchievementManager.UpdateResult. It is emptied on Start and on
	/// each Restart.
	/// </summary>
	public Dictionary<string, object> gameplayTag = new Dictionary<string, object>();
	
	public PositionLine positionLine;
	public InGameText ingameText;
	public FinishFireworks finishfirework;
	public Transform _rootPlayer, _rootSmoke;
	
	public WorldProperty worldProperty { get; private set; }
	public PlaneProperty playerPlane;
	public PlaneControl player;
	public PlaneParticles smoke;
	
	[SerializeField]
	private LevelManager levelNormal, levelEndless;
	public LevelManager levelManager;
	public CoinEffect coinEffect;
	[SerializeField] private int coinCollectRate = 1;
	
	public int[] resurrectRate;
	
    /// <summary>
    /// Start writes the field directly, which leaves Time.timeScale and recording untouched; only
    /// the property setter changes them.
    /// </summary>
    private bool isPaused = true;
	public bool IsPaused
	{
		get { return isPaused; }
		// A timeScale of 0 stops scaled time, so Time.deltaTime becomes 0 and WaitForSeconds
		// coroutines stall until unpaused.
		set
		{
			isPaused = value;
			Time.timeScale = isPaused ? 0 : 1;
			if(isPaused) GarnoviaEveryplay.Instance.PauseRecording();
			else GarnoviaEveryplay.Instance.ResumeRecording();
		}
	}
	
	public bool IsInGameplay { get; private set; }

	private bool isGameOver = true;
	
	public int LastDistance { get { return lastDistance; } }
	public int BestDistance { get { return bestDistance; } }
	public int Attemp { get { return attemp; } }
	public int InProgressDistance { get { return (int)(levelManager.TotalDistance); } }
	/// <summary>
	/// deathCount is 1-based after a death. With three rates, deaths 1 to 3 can resurrect at prices
	/// resurrectRate[0] to [2]; death 4 fails this check.
	/// </summary>
	public bool IsCanResurrect { get { return deathCount <= resurrectRate.Length; } }
	public int GetNextResurrectPrice { get { return resurrectRate[deathCount-1]; } }
	public bool IsGameOver { get { return isGameOver; } }
	
	private bool isFinish = false;
	
	private int lastDistance = 0, bestDistance = 0, attemp;
	
	private int deathCount = 0;
	private int coinscollected = 0, bestFly = 0;
	private float playtime = 0;

	private GameUIInGame ingame;
	
	void Awake()
	{
		if(!Instance) Instance = this;
	}
	
	void Start()
	{
		isGameOver = true;
		isPaused = false;
		IsInGameplay = false;
		
		ingame = GameUI<GameUIInGame>.Instance;
		
		worldProperty = Singleton<GameData>.Instance.GetWorld (worldID);
		
		bestDistance = Singleton<GameData>.Instance.GetStatus("BestDistance"+worldProperty.worldName, 0);
		attemp = Singleton<GameData>.Instance.GetStatus("Attemp"+worldProperty.worldName, 1);
		
		gameplayTag.Clear();
		
		positionLine.Hide();
		ingameText.Hide();
		
		CheckPlayerCleared();

		levelManager.Restart ();
		SetPlane(Singleton<GameData>.Instance.playerData.PlaneID);
		
		Singleton<GameData>.Instance.IsGameLoaded = true;
	}
	
	void CheckPlayerCleared()
	{
		// The normal level is used only when the world unlocks further worlds and is not yet
		// cleared; otherwise the endless level is used. ShowInGameUI repeats this test to decide
		// whether to show the unlock text.
		if(worldProperty.unlockNextWorldID.Length > 0 && !Singleton<GameData>.Instance.GetAchievement("Cleared"+worldProperty.worldName, false))
		{
			levelNormal.gameObject.SetActive(true);
			levelEndless.gameObject.SetActive(false);
			levelManager = levelNormal;
		}
		else
		{
			levelEndless.gameObject.SetActive(true);
			levelNormal.gameObject.SetActive(false);
			levelManager = levelEndless;
		}
    }
	
	void ShowInGameUI(bool isShow)
	{
		if(isShow)
		{
			positionLine.Show(bestDistance);
			
			if(worldProperty.unlockNextWorldID.Length > 0 && !Singleton<GameData>.Instance.GetAchievement("Cleared"+worldProperty.worldName, false))
			{
				ingameText.Show(attemp, worldProperty.unlockDistance, worldProperty.unlockNextWorldID);
			}
			else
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
	
	public void CollectCoin()
	{
		GameObject effect = Instantiate(coinEffect.gameObject, player.transform.position, Quaternion.identity) as GameObject;
		effect.GetComponent<CoinEffect>().Set(coinCollectRate);
		
		// Coins are added to both the run total and the saved balance, and saved on every pickup.
		coinscollected += coinCollectRate;
		Singleton<GameData>.Instance.playerData.Coins += coinCollectRate;
		Singleton<GameData>.Instance.Save();
	}
	
	public void PayResurrection(int price = 1)
	{
		AchievementManager.Instance.UpdateBuy(price);
		Singleton<GameData>.Instance.playerData.Coins -= price;
		Singleton<GameData>.Instance.Save();
	}
	
	public void SetPlane(int id = 0)
	{
		foreach(PlaneProperty p in Singleton<GameData>.Instance.planeData.planeProperty)
		{
			if(p.planeID == id) playerPlane = p;
		}
	}
	
	public IEnumerator OnPlayerDeath(bool isExplode)
	{
		smoke.StopParticle();

		// Clamp checks the minimum first, so a negative total such as -3 becomes 0, while positive
		// totals pass unchanged.
		lastDistance = (int)Mathf.Clamp(levelManager.TotalDistance, 0, levelManager.TotalDistance);
		
		if(isExplode)
		{
			GameObject explosion = InstantiateAsChild(playerPlane.explodeEffect, _rootSmoke, player.transform.position, player.transform.rotation);
			Destroy(explosion, 2.0f);
		}
		
		deathCount++;
		isGameOver = true;
		// This uses scaled time, so the death screen appears half a second later unless timeScale
		// is 0.
		yield return new WaitForSeconds(0.5f);
		
		if(lastDistance > bestDistance)
		{
			bestDistance = lastDistance;
			Singleton<GameData>.Instance.SetStatus("BestDistance"+worldProperty.worldName, bestDistance);
		}
		
		// Only the stored attempt count grows here. The local attemp catches up when Restart reads
		// it back.
		Singleton<GameData>.Instance.SetStatus("Attemp"+worldProperty.worldName, attemp+1);
		
		// bestFly keeps the distance of the first death only, since later resurrections push
		// deathCount past 1.
		if(deathCount == 1) bestFly = lastDistance;
		
		ShowInGameUI(false);

		// deathCount was just incremented, so this compares the new death number against the
		// number of resurrect prices.
		if(IsCanResurrect)
		{
			Singleton<GameControl>.Instance.Continue();
		}
		else
		{
			Singleton<GameControl>.Instance.Result();	
		}
		Singleton<GameData>.Instance.Save();
		
		SoundManager.PauseBGM(0.2f);
		
		GarnoviaEveryplay.Instance.PauseRecording();
	}
	
	public void OnPlayerSurrender()
	{
		StartCoroutine("CheckAchievement");	
	}
		
	IEnumerator CheckAchievement()
    {
		AchievementManager.Instance.UpdateResult(bestFly, lastDistance, coinscollected, deathCount, Mathf.FloorToInt(playtime), gameplayTag);
		GarnoviaEveryplay.Instance.StopRecording();
		
		GameUI<GameUIAchievements>.Instance.Refresh();
		
		Singleton<GameAnalyticsManager>.Instance.PlayerWorldPlayed(worldProperty,coinscollected,lastDistance,Mathf.FloorToInt(playtime),deathCount-1,1);
		
		JalnovexChartboost.Instance.ForceCache();
		
		yield return new WaitForEndOfFrame();
	}
	
	public void OnPlayerTouchFinish()
	{
		// Stops repeated trigger entries from finishing the same run twice; Restart clears the
		// flag.
		if(isFinish) return;
		
		isFinish = true;
		
		finishfirework.Show();
		ShowInGameUI(false);
		
		SoundManager.PauseBGM(0.2f);
		SoundManager.PlaySFX("FanFare");

		lastDistance = (int)Mathf.Clamp(levelManager.TotalDistance, 0, levelManager.TotalDistance);
		if(lastDistance > bestDistance)
		{
			bestDistance = lastDistance;
			Singleton<GameData>.Instance.SetStatus("BestDistance"+worldProperty.worldName, bestDistance);
		}
		
		if(deathCount == 0) bestFly = lastDistance;
		
		OnPlayerSurrender ();

        // Once this flag is set, the next CheckPlayerCleared switches this world to the endless
        // level.
        Singleton<GameData>.Instance.SetAchievement("Cleared"+worldProperty.worldName, true);
		
		foreach(int unlock in worldProperty.unlockNextWorldID){
			Singleton<GameData>.Instance.AddWorld(unlock);
			
			//unlock world notice
			string nextWorldNameKey = Singleton<GameData>.Instance.GetWorld(unlock).worldNameKey;
			GameUI<GameUIAchievementPopup>.Instance.SetUnlockWorld(nextWorldNameKey);
			
			Singleton<GameAnalyticsManager>.Instance.PlayerWorldUnlocked(Singleton<GameData>.Instance.GetWorld(unlock),"Play");
		}
		
		GameUI<GameUIWorldSelection>.Instance.Refresh();
		
		Singleton<GameControl>.Instance.EnterFinish();
       
		// Show runs the firework coroutine only up to its first wait, so the callback assigned
		// here still fires when fireworkCount is at least 1.
		finishfirework.fireworkFinishCallback = delegate() {
			
			player.enableAutoPilot = true;
			Singleton<GameControl>.Instance.ShowFinish();
		};
		
		StopCoroutine("CheckAchievement");
		
		Singleton<GameData>.Instance.Save();
	}
	
	public void Resurrect()
	{
		smoke.PlayParticle();
		ShowInGameUI(true);
		player.Resurrect();
		isGameOver = false;
		IsPaused = false;
		SoundManager.UnpauseBGM();
		// GetNextResurrectPrice reads resurrectRate[deathCount-1], so this needs at least one
		// death since Restart.
		PayResurrection(GetNextResurrectPrice);

		GarnoviaEveryplay.Instance.ResumeRecording();
	}
	
	public void ShowTitleScreen()
	{
		// The reset runs inside the ad callback, so the level stays as it was until GameControl
		// invokes it.
		Singleton<GameControl>.Instance.ChartboostsShowAdsInGame(delegate() {
			
			DestroyPlayer ();
			smoke.StopParticle();

			levelManager.Restart();

			ShowInGameUI(false);
			IsPaused = false;

			isGameOver = true;
			IsInGameplay = false;
			
			SoundManager.PlayBGM("Gameplay"+GameOption.OptionBGMID);
		});
	}
	
	public void StartGame()
	{
		AchievementManager.Instance.UpdatePlay(1);
			
		Singleton<GameAnalyticsManager>.Instance.PlayerPlaneUsed(playerPlane);
		Restart ();
		StopCoroutine("CheckAchievement");
	}

	public void RestartGameFromPause(){
		
		// Results, analytics and achievements for the abandoned run are recorded before the new
		// run starts.
		OnPlayerSurrender();
		
		Singleton<GameControl>.Instance.ChartboostsShowAdsInGame(delegate() {
			Restart();
		});
	}

	public void RestartGameFromFinish()
	{
		AchievementManager.Instance.UpdatePlay(1);
		
		Singleton<GameAnalyticsManager>.Instance.PlayerPlaneUsed(playerPlane);

		Singleton<GameControl>.Instance.ChartboostsShowAdsInGame(delegate() {
			Restart();
		});
	    
	}
	
	void Restart()
	{
		// Reading these back picks up the attempt count stored at the previous death.
		bestDistance = Singleton<GameData>.Instance.GetStatus("BestDistance"+worldProperty.worldName, 0);
		attemp = Singleton<GameData>.Instance.GetStatus("Attemp"+worldProperty.worldName, 1);

		// Unity's Destroy takes effect at the end of the frame, so the old plane and smoke still
		// exist briefly alongside the new ones.
		DestroyPlayer();
		InitPlayer();
		player.Restart();

		CheckPlayerCleared();

		levelManager.Restart ();
		
		smoke.PlayParticle();
		gameplayTag.Clear ();
		
		ShowInGameUI(true);
		
		playtime = 0;
		
		deathCount = 0;
		coinscollected = 0;
		bestFly = 0;
		
		IsPaused = false;
		isGameOver = false;
		IsInGameplay = true;
		isFinish = false;
		
		SoundManager.PlayBGM("Gameplay"+GameOption.OptionBGMID);
		
		GarnoviaEveryplay.Instance.StartRecording();
	}
	
	public void InitPlayer()
	{
		// The locals shadow the player and smoke fields, which is why the assignments below use
		// this.
		GameObject player = InstantiateAsChild(playerPlane.plane.gameObject, _rootPlayer, Vector3.zero, Quaternion.identity);
		// The smoke starts 0.4 units toward the camera, at (0, 0, -0.4).
		GameObject smoke = InstantiateAsChild(playerPlane.smoke.gameObject, _rootSmoke, (Vector3.back*0.4f), Quaternion.identity);
		this.player = player.GetComponent<PlaneControl>();
		this.smoke = smoke.GetComponent<PlaneParticles>();
	}
	
	public void DestroyPlayer()
	{
		DestroyChild(_rootPlayer);
		DestroyChild(_rootSmoke);
	}
	
	void Update()
	{
		// Distance and play time advance only during live, unpaused play.
		if(isPaused || isGameOver) return;
		ingame.Distance = InProgressDistance;
		playtime += Time.deltaTime;
	}

	void OnApplicationPause(bool pause)
	{
		// Backgrounding the app triggers the pause screen only during live play, not after death,
		// while paused or after finishing.
		if(pause &&  !IsGameOver && !IsPaused && !isFinish)
			Singleton<GameControl>.Instance.PauseWhenHide();
	}
	
	public void DestroyChild(Transform parent)
	{
		foreach (Transform t in parent) 
		{
			Destroy(t.gameObject);
		}
	}
	
	public GameObject InstantiateAsChild(GameObject instant, Transform parent, Vector3 position, Quaternion quaternion)
	{
		GameObject clone = Instantiate(instant, position, quaternion) as GameObject;
		// Setting the parent after instantiation keeps the given world position and rotation.
		clone.transform.parent = parent.transform;
		return clone;
	}
}
