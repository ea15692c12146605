/*
 * Drives every screen of the game's UI through one persistent singleton. Each panel is brought in
 * or out by setting intro or outro triggers on its Animator, and the uikey list remembers which
 * panels are shown so that triggers fire only on real state changes. Most button handlers follow
 * one pattern: refuse input while isAnimating is true, hide the current panels, clear the Android
 * escape action, and store an onFinishCallback. That callback shows the next panels and installs a
 * new escape action once OnAnimationFinish runs. A Background coroutine fades a dimming sprite
 * alongside these transitions, and a countdown coroutine started by name drives the continue
 * screen.
 */
using UnityEngine;
using System.Collections;

public class UIManager : MonoBehaviour {
	

	/// <summary>
	/// Root objects whose Animators receive the intro and outro triggers. The _menu Animator
	/// carries the triggers for all Menu_ panels and the exit popup, and _result also carries the
	/// thumbnail triggers.
	/// </summary>
	public GameObject _menu;
	public GameObject _ingame;
	public GameObject _continue;
	public GameObject _result;
	public GameObject _pause;
	public GameObject _coins;
	public GameObject _stars;
	public GameObject _background;
	public GameObject _achievementpopup;
	public GameObject _planebuypopup;
	public GameObject _worldbuypopup;

	/// <summary>
	/// Labels are rewritten as plain number text, with " m" appended for distances.
	/// </summary>
	public UILabel _ingame_dist;
	public UILabel _coins_coin;
	public UILabel _stars_star;
	public UILabel _continue_counter;
	public UILabel _continue_paycoin;
	public UILabel _result_disttotal;
	public UILabel _result_distbest;
	public UILabel _worldbuy_stars;
	public UILabel _worldbuy_coins;
	public UILabel _planebuy_stars;
	public UILabel _planebuy_coins;

	public UIButton _continue_paybutton;

	/// <summary>
	/// Paired ON and OFF indicators. The option code keeps exactly one of each pair active to
	/// reflect the current setting.
	/// </summary>
	public GameObject _option_BGM_ON;
	public GameObject _option_BGM_OFF;
	public GameObject _option_SFX_ON;
	public GameObject _option_SFX_OFF;
	public GameObject _option_Everyplay_ON;
	public GameObject _option_Everyplay_OFF;

	/// <summary>
	/// Holds the names (UIType.ToString()) of panels whose intro has fired and whose outro has not.
	/// Show adds an entry only when it is absent and Hide removes one only when it is present, so a
	/// repeated Show or Hide does not retrigger the animation.
	/// </summary>
	private System.Collections.Generic.List<string> uikey = new System.Collections.Generic.List<string>();
	/// <summary>
	/// Seconds left on the continue countdown. Coroutine_Continue_Counter decrements it and resets
	/// it to 0 when it runs out.
	/// </summary>
	private float _continue_timecount = 0f;


	//-----------------------------------------------------------
	public enum UIType
	{
		/// <summary>
		/// Each value picks one switch case in Show and Hide, and its ToString() text is the key
		/// stored in uikey.
		/// </summary>
		Menu_SideMenu,
		Menu_Start,
		Menu_World,
		Menu_Plane,
		Menu_Money,
		Menu_Achievement,
		Menu_Option,
		Menu_ButtonMoreGame,
		InGame,
		Pause,
		Continue,
		Result,
		Coins,
		Stars,
		Background,
		AchievementPopup,
		ExitPopup,
		WorldBuyPopup,
		PlaneBuyPopup,
		EveryplayThumbnail
	}

	/// <summary>
	/// Shared access point, also used by the purchase handlers below to refresh the coins label.
	/// </summary>
	public static UIManager Instance = null;
	/// <summary>
	/// Set to true by Show, Hide and the button handlers, and cleared only in OnAnimationFinish or
	/// by the more-apps callback. Most handlers return at once while it is true, which blocks
	/// double taps during a transition.
	/// </summary>
	public bool isAnimating { get; private set; }
	
	/// <summary>
	/// The first instance becomes Instance and survives scene loads; later instances leave Instance
	/// unchanged.
	/// </summary>
	void Awake() {
		// keep single instance of itself
		if(!Instance) {
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}

	/// <summary>
	/// One-shot continuation run by OnAnimationFinish. Each handler overwrites it, so only the most
	/// recently stored continuation runs.
	/// </summary>
	public System.Action onFinishCallback = null;
	
	/// <summary>
	/// Sets isAnimating and, if the panel is not already in uikey, fires that panel's intro trigger
	/// and records it. For example, calling Show(Menu_Start) twice fires "MenuStartIntro" once.
	/// Values with no case, such as Background and AchievementPopup, only set isAnimating.
	/// </summary>
	public void Show(UIType type)
	{
		isAnimating = true;
		switch (type) 
		{
			case UIType.Menu_Start:
				if (!uikey.Contains(UIType.Menu_Start.ToString())){
					_menu.GetComponent<Animator> ().SetTrigger ("MenuStartIntro");
					uikey.Add (UIType.Menu_Start.ToString());
				}
				break;
			case UIType.Menu_ButtonMoreGame:
				if (!uikey.Contains(UIType.Menu_ButtonMoreGame.ToString())){
					_menu.GetComponent<Animator> ().SetTrigger ("MenuMoreGameButtonIntro");
					uikey.Add (UIType.Menu_ButtonMoreGame.ToString());
				}
				break;
			case UIType.Menu_SideMenu:
				if (!uikey.Contains(UIType.Menu_SideMenu.ToString())){
				_menu.GetComponent<Animator> ().SetTrigger ("MenuSideIntro");
				uikey.Add (UIType.Menu_SideMenu.ToString());
				}
				break;
			case UIType.Menu_World:
				if (!uikey.Contains(UIType.Menu_World.ToString())){
				_menu.GetComponent<Animator> ().SetTrigger ("MenuWorldIntro");
				uikey.Add (UIType.Menu_World.ToString());
				}
				break;
			case UIType.Menu_Plane:
				if (!uikey.Contains(UIType.Menu_Plane.ToString())){
				_menu.GetComponent<Animator> ().SetTrigger ("MenuPlaneIntro");
				uikey.Add (UIType.Menu_Plane.ToString());
				}
				break;
			case UIType.Menu_Money:
				if (!uikey.Contains(UIType.Menu_Money.ToString())){
				_menu.GetComponent<Animator> ().SetTrigger ("MenuMoneyIntro");
				uikey.Add (UIType.Menu_Money.ToString());
				}
				break;
			case UIType.Menu_Achievement:
				if (!uikey.Contains(UIType.Menu_Achievement.ToString())){
				_menu.GetComponent<Animator> ().SetTrigger ("MenuAchievementIntro");
				uikey.Add (UIType.Menu_Achievement.ToString());
				}
				break;
			case UIType.Menu_Option:
				if (!uikey.Contains(UIType.Menu_Option.ToString())){
				_menu.GetComponent<Animator> ().SetTrigger ("MenuOptionIntro");
				uikey.Add (UIType.Menu_Option.ToString());
				}
				break;
			case UIType.InGame:
				if (!uikey.Contains(UIType.InGame.ToString())){
				_ingame.GetComponent<Animator> ().SetTrigger ("Intro");
				uikey.Add (UIType.InGame.ToString());
				}
				break;
			case UIType.Pause:
				if (!uikey.Contains(UIType.Pause.ToString())){
				_pause.GetComponent<Animator> ().SetTrigger ("Intro");
				uikey.Add (UIType.Pause.ToString());
				}
				break;
			case UIType.Coins:
				if (!uikey.Contains(UIType.Coins.ToString())){
				_coins.GetComponent<Animator> ().SetTrigger ("Intro");
				uikey.Add (UIType.Coins.ToString());
				}
				break;
			case UIType.Stars:
				if (!uikey.Contains(UIType.Stars.ToString())){
				_stars.GetComponent<Animator> ().SetTrigger ("Intro");
				uikey.Add (UIType.Stars.ToString());
				}
				break;
			case UIType.Continue:
				if (!uikey.Contains(UIType.Continue.ToString())){
				_continue.GetComponent<Animator> ().SetTrigger ("Intro");
				uikey.Add (UIType.Continue.ToString());
				}
				break;
			case UIType.Result:
				if (!uikey.Contains(UIType.Result.ToString())){
				_result.GetComponent<Animator> ().SetTrigger ("Intro");
				uikey.Add (UIType.Result.ToString());
				}
				break;
			case UIType.ExitPopup:
				if (!uikey.Contains(UIType.ExitPopup.ToString())){
					_menu.GetComponent< Animator >().SetTrigger ("MenuExitIntro");
					uikey.Add (UIType.ExitPopup.ToString());
				}
				break;
			case UIType.WorldBuyPopup:
				if (!uikey.Contains(UIType.WorldBuyPopup.ToString())){
					_worldbuypopup.GetComponent< Animator >().SetTrigger ("WorldBuyIntro");
					uikey.Add (UIType.WorldBuyPopup.ToString());
				}
				break;
			case UIType.PlaneBuyPopup:
				if (!uikey.Contains(UIType.PlaneBuyPopup.ToString())){
					_planebuypopup.GetComponent< Animator >().SetTrigger ("PlaneBuyIntro");
					uikey.Add (UIType.PlaneBuyPopup.ToString());
				}
				break;
			case UIType.EveryplayThumbnail:
				if (!uikey.Contains(UIType.EveryplayThumbnail.ToString())){
					_result.GetComponent< Animator >().SetTrigger ("EveryplayThumbIntro");
					uikey.Add (UIType.EveryplayThumbnail.ToString());
				}
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Mirrors Show: fires the outro trigger and drops the key only when the panel is recorded as
	/// shown. Hiding a panel that never appeared leaves its Animator untouched.
	/// </summary>
	public void Hide(UIType type)
	{
		isAnimating = true;
		switch (type) 
		{
			case UIType.Menu_Start:
				if (uikey.Contains(UIType.Menu_Start.ToString())){
					_menu.GetComponent<Animator> ().SetTrigger ("MenuStartOutro");
					uikey.Remove (UIType.Menu_Start.ToString());
				}
				break;
			case UIType.Menu_ButtonMoreGame:
				if (uikey.Contains(UIType.Menu_ButtonMoreGame.ToString())){
					_menu.GetComponent<Animator> ().SetTrigger ("MenuMoreGameButtonOutro");
					uikey.Remove (UIType.Menu_ButtonMoreGame.ToString());
				}
				break;
			case UIType.Menu_SideMenu:
				if (uikey.Contains(UIType.Menu_SideMenu.ToString())){
				_menu.GetComponent<Animator> ().SetTrigger ("MenuSideOutro");
				uikey.Remove (UIType.Menu_SideMenu.ToString());
				}
				break;
			case UIType.Menu_World:
				if (uikey.Contains(UIType.Menu_World.ToString())){
				_menu.GetComponent<Animator> ().SetTrigger ("MenuWorldOutro");
				uikey.Remove (UIType.Menu_World.ToString());
				}
				break;
			case UIType.Menu_Plane:
				if (uikey.Contains(UIType.Menu_Plane.ToString())){
				_menu.GetComponent<Animator> ().SetTrigger ("MenuPlaneOutro");
				uikey.Remove (UIType.Menu_Plane.ToString());
				}
				break;
			case UIType.Menu_Money:
				if (uikey.Contains(UIType.Menu_Money.ToString())){
				_menu.GetComponent<Animator> ().SetTrigger ("MenuMoneyOutro");
				uikey.Remove (UIType.Menu_Money.ToString());
				}
				break;
			case UIType.Menu_Achievement:
				if (uikey.Contains(UIType.Menu_Achievement.ToString())){
				_menu.GetComponent<Animator> ().SetTrigger ("MenuAchievementOutro");
				uikey.Remove (UIType.Menu_Achievement.ToString());
				}
				break;
			case UIType.Menu_Option:
				if (uikey.Contains(UIType.Menu_Option.ToString())){
				_menu.GetComponent<Animator> ().SetTrigger ("MenuOptionOutro");
				uikey.Remove (UIType.Menu_Option.ToString());
				}
				break;
			case UIType.InGame:
				if (uikey.Contains(UIType.InGame.ToString())){
				_ingame.GetComponent<Animator> ().SetTrigger ("Outro");
				uikey.Remove (UIType.InGame.ToString());
				}
				break;
			case UIType.Pause:
				if (uikey.Contains(UIType.Pause.ToString())){
				_pause.GetComponent<Animator> ().SetTrigger ("Outro");
				uikey.Remove (UIType.Pause.ToString());
				}
				break;
			case UIType.Coins:
				if (uikey.Contains(UIType.Coins.ToString())){
				_coins.GetComponent<Animator> ().SetTrigger ("Outro");
				uikey.Remove (UIType.Coins.ToString());
				}
				break;
			case UIType.Stars:
				if (uikey.Contains(UIType.Stars.ToString())){
				_stars.GetComponent<Animator> ().SetTrigger ("Outro");
				uikey.Remove (UIType.Stars.ToString());
				}
				break;
			case UIType.Continue:
				if (uikey.Contains(UIType.Continue.ToString())){
				_continue.GetComponent<Animator> ().SetTrigger ("Outro");
				uikey.Remove (UIType.Continue.ToString());
				}
				break;
			case UIType.Result:
				if (uikey.Contains(UIType.Result.ToString())){
				_result.GetComponent<Animator> ().SetTrigger ("Outro");
				uikey.Remove (UIType.Result.ToString());
				}
				break;
			case UIType.ExitPopup:
				if (uikey.Contains(UIType.ExitPopup.ToString())){
					_menu.GetComponent< Animator >().SetTrigger ("MenuExitOutro");
					uikey.Remove (UIType.ExitPopup.ToString());
				}
				break;
			case UIType.WorldBuyPopup:
				if (uikey.Contains(UIType.WorldBuyPopup.ToString())){
					_worldbuypopup.GetComponent< Animator >().SetTrigger ("WorldBuyOutro");
					uikey.Remove (UIType.WorldBuyPopup.ToString());
				}
				break;
			case UIType.PlaneBuyPopup:
				if (uikey.Contains(UIType.PlaneBuyPopup.ToString())){
					_planebuypopup.GetComponent< Animator >().SetTrigger ("PlaneBuyOutro");
					uikey.Remove (UIType.PlaneBuyPopup.ToString());
				}
				break;
			case UIType.EveryplayThumbnail:
				if (uikey.Contains(UIType.EveryplayThumbnail.ToString())){
					_result.GetComponent< Animator >().SetTrigger ("EveryplayThumbOutro");
					uikey.Remove (UIType.EveryplayThumbnail.ToString());
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Fades the first child sprite of _background from its current alpha to the target over 0.2
	/// seconds of unscaled time, so the fade is unaffected by Time.timeScale. The factor time*5
	/// maps 0 to 0.2 s onto the 0 to 1 lerp range. For example, fading from 0 to 0.5, the alpha
	/// after 0.1 s is Lerp(0, 0.5, 0.5) = 0.25.
	/// </summary>
	public IEnumerator Background(float alpha)
	{
		float time = 0f;
		UISprite mSprite = _background.transform.GetChild (0).GetComponent< UISprite >();
		Color color = mSprite.color;
		while (time < 0.2f) 
		{
			time += Time.unscaledDeltaTime;
			// The colour captured before the loop is the lerp start, so each frame interpolates
			// from the original alpha, not from the previous frame's value. Mathf.Lerp clamps its
			// factor, so a frame that overshoots 0.2 s lands exactly on the target.
			mSprite.color = new Color(color.r , color.g , color.b , Mathf.Lerp(color.a, alpha, time*5f));
			yield return new WaitForEndOfFrame();
		}
		mSprite.color = new Color(color.r , color.g , color.b , alpha);
	}

	#region ANIMATION CALLBACK
	/// <summary>
	/// Runs the stored continuation, then clears it and isAnimating. Because the continuation runs
	/// first, a Show or Hide inside it is still followed by isAnimating becoming false. A
	/// continuation that stores a new onFinishCallback would have it cleared here.
	/// </summary>
	public void OnAnimationFinish()
	{
		if (null != onFinishCallback) 
		{
			onFinishCallback();
		}
		onFinishCallback = null;
		isAnimating = false;
	}
	#endregion

	/// <summary>
	/// //////////////////////////	NORMAL MENU ///////////////////////////////////
	/// </summary>
	
	#region TRIGGERS
	public void Trigger_Menu_Init()
	{
		// Brings up the title panels and dims the background to half alpha. From here the Android
		// back button opens the exit popup.
		Show (UIType.Menu_Start);
		Show (UIType.Menu_SideMenu);
		StartCoroutine (Background (0.5f));
		AndroidManager.Instance.actionEscapeButton = new System.Action( ()=>Button_ExitPopup_Android ());

		// The more-games button appears only after 60 seconds of real time since launch.
		if (Time.realtimeSinceStartup > 60f) {
			Show (UIType.Menu_ButtonMoreGame);
		}
		// Requests an interstitial and the more-apps page ahead of time so they are ready to show
		// later.
		GarnoviaChartboost.Instance.CacheAd ();
		GarnoviaChartboost.Instance.CacheMoreApps ();
	}
	#endregion

	#region BUTTONS
	/// <summary>
	/// Hides the title panels, clears the dim and restarts the game at once. The in-game HUD and
	/// the pause escape action arrive only after the outro finishes.
	/// </summary>
	public void Button_Menu_StartGame()
	{
		if (isAnimating) { return; }
		isAnimating = true;

		Hide (UIType.Menu_Start);
		Hide (UIType.Menu_SideMenu);
		Hide (UIType.Menu_ButtonMoreGame);
		StartCoroutine (Background (0.0f));
		GameManager.Instance.Restart ();
		// With the escape action cleared, the back button does nothing until the continuation
		// installs the next one. The same step repeats in most handlers below.
		AndroidManager.Instance.actionEscapeButton = null;
		onFinishCallback = () => {
			AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_InGame_Pause () );
			Show (UIType.InGame);
		};
		SoundManager.PlaySFX ("Accept");
	}
	
	/// <summary>
	/// Outside gameplay, hides every side panel plus both counters and returns to the title after
	/// the outro. During gameplay, only Menu_Money is hidden, and the continue panel returns with a
	/// fresh 3-second countdown.
	/// </summary>
	public void Button_Menu_Close()
	{
		if (isAnimating) { return; }
		isAnimating = true;
		
		if (!GameManager.Instance.IsInGameplay) 
		{
			// Hide ignores panels that are not in uikey, so hiding all of them covers whichever
			// one is open.
			Hide (UIType.Coins);
			Hide (UIType.Stars);
			Hide (UIType.Menu_World);
			Hide (UIType.Menu_Plane);
			Hide (UIType.Menu_Money);
			Hide (UIType.Menu_Option);
			Hide (UIType.Menu_Achievement);

			AndroidManager.Instance.actionEscapeButton = null;
			onFinishCallback = () => {
				Show (UIType.Menu_Start);
				AndroidManager.Instance.actionEscapeButton = new System.Action( ()=>Button_ExitPopup_Android ());

				if (Time.realtimeSinceStartup > 60f) {
					Show (UIType.Menu_ButtonMoreGame);
				}
			};
		}
		else
		{
			Hide (UIType.Menu_Money);
			onFinishCallback = () => {
				Show (UIType.Continue);
				Trigger_Continue_PayPrice ();
				AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Continue_Cancel());
			};
		}
		SoundManager.PlaySFX ("Button");
	}
	
	/// <summary>
	/// Opens the world selector unless it is already open; a repeat tap only plays the sound. The
	/// stars label is refreshed before the stars counter's intro, the coins counter is hidden, and
	/// every other side panel is closed.
	/// </summary>
	public void Button_Menu_SideMenuWorld()
	{
		if (isAnimating) { return; }
		if (!uikey.Contains (UIType.Menu_World.ToString ())) {
			isAnimating = true;
			Hide (UIType.Coins);
			Trigger_Stars_Update ();
			Show (UIType.Stars);
			Hide (UIType.Menu_Start);
			Hide (UIType.Menu_Plane);
			Hide (UIType.Menu_Money);
			Hide (UIType.Menu_Achievement);
			Hide (UIType.Menu_Option);
			Hide (UIType.Menu_ButtonMoreGame);
			AndroidManager.Instance.actionEscapeButton = null;
			onFinishCallback = () => {
				AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Menu_Close() );
				Show (UIType.Menu_World);
			};
		}
		SoundManager.PlaySFX ("Accept");
	}
	
	/// <summary>
	/// Same flow for the plane selector, which shows both the coins and stars counters.
	/// </summary>
	public void Button_Menu_SideMenuPlane()
	{
		if (isAnimating) { return; }
		if (!uikey.Contains (UIType.Menu_Plane.ToString ())) {
			isAnimating = true;
			Trigger_Coins_Update ();
			Show (UIType.Coins);
			Trigger_Stars_Update ();
			Show (UIType.Stars);
			Hide (UIType.Menu_Start);
			Hide (UIType.Menu_World);
			Hide (UIType.Menu_Money);
			Hide (UIType.Menu_Achievement);
			Hide (UIType.Menu_Option);
			Hide (UIType.Menu_ButtonMoreGame);
			AndroidManager.Instance.actionEscapeButton = null;
			onFinishCallback = () => {
				AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Menu_Close());
				Show (UIType.Menu_Plane);
			};
		}
		SoundManager.PlaySFX ("Accept");
	}

	/// <summary>
	/// Same flow for the money screen, which shows the coins counter and hides the stars counter.
	/// </summary>
	public void Button_Menu_SideMenuMoney()
	{
		if (isAnimating) { return; }
		if (!uikey.Contains (UIType.Menu_Money.ToString ())) {
			isAnimating = true;
			Trigger_Coins_Update ();
			Show (UIType.Coins);
			Hide (UIType.Stars);
			Hide (UIType.Menu_Start);
			Hide (UIType.Menu_World);
			Hide (UIType.Menu_Plane);
			Hide (UIType.Menu_Achievement);
			Hide (UIType.Menu_Option);
			Hide (UIType.Menu_ButtonMoreGame);
			AndroidManager.Instance.actionEscapeButton = null;
			onFinishCallback = () => {
				AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Menu_Close() );
				Show (UIType.Menu_Money); 
			};
		}
		SoundManager.PlaySFX ("Accept");
	}

	/// <summary>
	/// Same flow for achievements, shown with the stars counter only.
	/// </summary>
	public void Button_Menu_SideMenuAchievement()
	{
		if (isAnimating) { return; }
		if (!uikey.Contains (UIType.Menu_Achievement.ToString ())) {
			isAnimating = true;
			Hide (UIType.Coins);
			Trigger_Stars_Update ();
			Show (UIType.Stars);
			Hide (UIType.Menu_Start);
			Hide (UIType.Menu_World);
			Hide (UIType.Menu_Plane);
			Hide (UIType.Menu_Money);
			Hide (UIType.Menu_Option);
			Hide (UIType.Menu_ButtonMoreGame);
			AndroidManager.Instance.actionEscapeButton = null;
			onFinishCallback = () => {
				AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Menu_Close());
				Show (UIType.Menu_Achievement);
			};
		}
		SoundManager.PlaySFX ("Accept");
	}
	
	/// <summary>
	/// Same flow for options, with both counters hidden. The toggle indicators are synced from the
	/// current settings inside the continuation, just before the panel's intro.
	/// </summary>
	public void Button_Menu_SideMenuOption()
	{
		if (isAnimating) { return; }
		if (!uikey.Contains (UIType.Menu_Option.ToString ())) {
			isAnimating = true;
			Hide (UIType.Coins);
			Hide (UIType.Stars);
			Hide (UIType.Menu_Start);
			Hide (UIType.Menu_World);
			Hide (UIType.Menu_Plane);
			Hide (UIType.Menu_Money);
			Hide (UIType.Menu_Achievement);
			Hide (UIType.Menu_ButtonMoreGame);
			AndroidManager.Instance.actionEscapeButton = null;
			onFinishCallback = () => {
				AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Menu_Close());
				Trigger_Option_Init ();
				Show (UIType.Menu_Option);
			};
		}
		SoundManager.PlaySFX ("Accept");
	}
	
	/// <summary>
	/// Locks input while the more-apps coroutine runs. No Animator trigger is set here, so the
	/// coroutine's callback is what clears isAnimating.
	/// </summary>
	public void Button_Menu_MoreGames()
	{
		if (isAnimating) { return; }
		isAnimating = true;
		StartCoroutine (Button_ShowMoreApps (() => { isAnimating = false; }));
		SoundManager.PlaySFX ("Accept");
	}
	
	/// <summary>
	/// With a cached more-apps page, shows it, waits frame by frame until the ad layer reports it
	/// closed, then caches the next one. Without one, an alert asks the user to check the
	/// connection. In both cases the callback runs at the end; in the alert branch that happens
	/// right after the alert starts showing, not when it is dismissed.
	/// </summary>
	private IEnumerator Button_ShowMoreApps(System.Action callback)
	{
		if (Chartboost.CBBinding.hasCachedMoreApps()) 
		{
			GarnoviaChartboost.Instance.ShowMoreAds ();
			yield return new WaitForEndOfFrame();
			while(GarnoviaChartboost.Instance.IsShowing ()){ yield return new WaitForEndOfFrame(); }                        
			GarnoviaChartboost.Instance.CacheMoreApps ();
		} 
		else 
		{
			// The alert's confirm action hides it and, once it is hidden, restores the exit-popup
			// escape action.
			GameUIAlert.Instance.Setup (() => 
			                            { 
				GameUIAlert.Instance.Hide(()=>{ AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_ExitPopup_Android ()); });
				SoundManager.PlaySFX ("Accept"); 
			}, "Sorry, Please check your internet connection", "Okay");
			// Back is disabled until the alert finishes appearing. After that, back plays a sound,
			// hides the alert, and then restores the exit-popup action.
			AndroidManager.Instance.actionEscapeButton = null;
			GameUIAlert.Instance.Show (()=>{ 
				AndroidManager.Instance.actionEscapeButton = new System.Action( ()=>{ SoundManager.PlaySFX ("Button");
					GameUIAlert.Instance.Hide(()=>{ AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_ExitPopup_Android ()); }); } );
			});
		}
		callback ();
		yield break;
	}
	#endregion

	/// <summary>
	/// //////////////////////////	INGAME UI ///////////////////////////////////
	/// </summary>
	
	#region TRIGGERS
	public void Trigger_Ingame_UpdateDist()
	{
		// Shows the in-progress distance with a metre suffix; for example, 120 becomes "120 m".
		_ingame_dist.text = GameManager.Instance.InProgressDistance + " m";
	}
	
	/// <summary>
	/// Pause path with no isAnimating check and no continuation. The HUD outro and the pause and
	/// coins intros are triggered in the same step, and back resumes play.
	/// </summary>
	public void Trigger_Ingame_ApplicationPause()
	{
		Hide (UIType.InGame);
		StartCoroutine (Background (0.5f));
		SoundManager.PauseBGM (0.2f);
		GameManager.Instance.IsPaused = true;
		Show (UIType.Pause);
		Show (UIType.Coins);
		Trigger_Coins_Update ();
		AndroidManager.Instance.actionEscapeButton = new System.Action( ()=>Button_Pause_Resume());
	}
	#endregion
	
	#region BUTTONS
	/// <summary>
	/// Ignored after the player has died and while a transition runs. Gameplay pauses and the music
	/// fades at once; the pause and coins panels appear after the HUD outro.
	/// </summary>
	public void Button_InGame_Pause()
	{
		if (GameManager.Instance.player.isDead) {
			return;
		}
		if (isAnimating) { return; }
		isAnimating = true;
		
		Hide (UIType.InGame);
		
		StartCoroutine (Background (0.5f));
		SoundManager.PauseBGM (0.2f);
		GameManager.Instance.IsPaused = true;
		AndroidManager.Instance.actionEscapeButton = null;
		onFinishCallback = () => {
			AndroidManager.Instance.actionEscapeButton = new System.Action( ()=>Button_Pause_Resume());
			Show (UIType.Pause);
			Show (UIType.Coins);
			Trigger_Coins_Update ();
		};
		SoundManager.PlaySFX ("Button");
	}
	#endregion
	
	/// <summary>
	/// //////////////////////////	PAUSED UI ///////////////////////////////////
	/// </summary>
	
	#region BUTTONS
	public void Button_Pause_Resume()
	{
		// Hides pause and coins and shows the HUD in one step, clears the dim, and resumes music
		// and gameplay immediately. The back button pauses again only after the animation
		// finishes.
		if (isAnimating) { return; }
		isAnimating = true;
		
		Hide (UIType.Pause);
		Hide (UIType.Coins);
		Show (UIType.InGame);
		
		StartCoroutine (Background (0.0f));
		SoundManager.UnpauseBGM ();
		GameManager.Instance.IsPaused = false;
		AndroidManager.Instance.actionEscapeButton = null;
		onFinishCallback = () => {
			AndroidManager.Instance.actionEscapeButton = new System.Action( ()=>Button_InGame_Pause());
		};
		SoundManager.PlaySFX ("Button");
	}
	
	/// <summary>
	/// Fades the background to fully opaque. After the outro it returns to the title screen and
	/// re-runs the menu setup, which sets its own dim and escape action.
	/// </summary>
	public void Button_Pause_Menu()
	{
		if (isAnimating) { return; }
		isAnimating = true;
		
		Hide (UIType.Pause);
		Hide (UIType.Coins);

		StartCoroutine (Background (1.0f));
		onFinishCallback = () => {
			GameManager.Instance.ShowTitleScreen();
			Trigger_Menu_Init();
		};
		SoundManager.PlaySFX ("Accept");
	}
	
	/// <summary>
	/// Also fades to opaque. After the outro, the current run is ended through OnPlayerSurrender
	/// before Restart, then the HUD appears and a second fade clears the background.
	/// </summary>
	public void Button_Pause_Retry()
	{
		if (isAnimating) { return; }
		isAnimating = true;
		
		Hide (UIType.Pause);
		Hide (UIType.Coins);

		StartCoroutine (Background (1.0f));
		AndroidManager.Instance.actionEscapeButton = null;
		onFinishCallback = () => {
			AndroidManager.Instance.actionEscapeButton = new System.Action( ()=>Button_InGame_Pause());
			GameManager.Instance.OnPlayerSurrender();
			GameManager.Instance.Restart();
			Show (UIType.InGame);
			StartCoroutine (Background (0.0f));
		};
		SoundManager.PlaySFX ("Accept");
	}
	#endregion
	
	/// <summary>
	/// //////////////////////////	CONTINUE UI ///////////////////////////////////
	/// </summary>
	
	#region TRIGGERS
	public void Trigger_Continue_Init()
	{
		// Entry point for the continue offer: hides the HUD and dims the background. After the
		// outro it shows the continue and coins panels, starts a 5-second countdown and prints the
		// next resurrect price.
		Hide (UIType.InGame);
		StartCoroutine (Background (0.5f));
		AndroidManager.Instance.actionEscapeButton = null;
		onFinishCallback = () => {
			AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Continue_Cancel());
			Show (UIType.Continue);
			Show (UIType.Coins);
			Trigger_Coins_Update ();
			// Started by name so that the StopCoroutine("Coroutine_Continue_Counter") calls below
			// can stop it. Unity's string overload of StopCoroutine stops only coroutines started
			// with that same string.
			StartCoroutine ("Coroutine_Continue_Counter", 5.0f);
			_continue_paycoin.text = GameManager.Instance.GetNextResurrectPrice + "";
		};
	}
	
	/// <summary>
	/// Counts down in unscaled time and shows whole seconds rounded up: with 4.3 s left the label
	/// reads "5", and with 0.2 s left it reads "1". At zero it calls Button_Continue_Cancel, which
	/// moves to the results unless a transition is in progress.
	/// </summary>
	IEnumerator Coroutine_Continue_Counter(float time)
	{
		_continue_timecount = time;
		while (_continue_timecount > 0f)
		{
			_continue_counter.text =  Mathf.Ceil(_continue_timecount) + "";
			_continue_timecount -= Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		_continue_timecount = 0f;
		Button_Continue_Cancel ();
		yield break;
	}
	
	/// <summary>
	/// Restarts the countdown at 3 seconds and refreshes the price label. Used when the continue
	/// panel reappears after the money screen.
	/// </summary>
	public void Trigger_Continue_PayPrice()
	{
		StartCoroutine ("Coroutine_Continue_Counter", 3.0f);
		_continue_paycoin.text = GameManager.Instance.GetNextResurrectPrice + "";
	}
	
	/// <summary>
	/// Back-button handler on the money screen during the continue flow. It hides the money screen
	/// and reopens the continue panel with a 3-second countdown.
	/// </summary>
	public void Trigger_Continue_Return()
	{
		if (isAnimating) { return; }
		isAnimating = true;
		
		Hide (UIType.Menu_Money);
		onFinishCallback = () => {
			Show (UIType.Continue);
			Trigger_Continue_PayPrice ();
			AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Continue_Cancel ());
		};
		SoundManager.PlaySFX ("Button");
	}
	#endregion
	
	#region BUTTONS
	/// <summary>
	/// If the player's coins are at least the next resurrect price, the countdown stops, the panels
	/// close and the player is resurrected after the outro. Equality counts as enough: 10 coins
	/// against a price of 10 resurrects. Otherwise the countdown stops and the money screen opens
	/// with the coins counter still shown, and back there returns through Trigger_Continue_Return.
	/// </summary>
	public void Button_Continue_Resurrect()
	{
		if (isAnimating) { return; }
		isAnimating = true;
		if (GameData.Instance.playerData.Coins >= GameManager.Instance.GetNextResurrectPrice) 
		{
			Hide (UIType.Continue);
			Hide (UIType.Coins);
			StopCoroutine ("Coroutine_Continue_Counter");
			StartCoroutine (Background (0.0f));
			AndroidManager.Instance.actionEscapeButton = null;
			onFinishCallback = () => {
				AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_InGame_Pause ());
				GameManager.Instance.Resurrect ();
				Show (UIType.InGame);
			};
		} 
		else 
		{
			Hide (UIType.Continue);
			StopCoroutine ("Coroutine_Continue_Counter");
			AndroidManager.Instance.actionEscapeButton = null;
			onFinishCallback = () => {
				Show (UIType.Menu_Money);
				AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Trigger_Continue_Return ());
			};
		}
		SoundManager.PlaySFX ("Accept");
	}
	
	/// <summary>
	/// Declines the continue: stops the countdown, closes the continue and coins panels, and shows
	/// the results once the outro ends. Trigger_Result_Init installs the next escape action.
	/// </summary>
	public void Button_Continue_Cancel()
	{
		if (isAnimating) { return; }
		isAnimating = true;
		Hide (UIType.Continue);
		Hide (UIType.Coins);
		StopCoroutine ("Coroutine_Continue_Counter");
		StartCoroutine (Background (0.5f));
		
		onFinishCallback = () => {
			Trigger_Result_Init ();
		};
		SoundManager.PlaySFX ("Button");
	}
	#endregion
	
	/// <summary>
	/// //////////////////////////	RESULT UI ///////////////////////////////////
	/// </summary>
	
	#region TRIGGERS
	public void Trigger_Result_Init()
	{
		// Ends the run through OnPlayerSurrender, swaps the HUD for the results panel and fills
		// the distance labels. When recording is enabled, it also loads the replay thumbnail. It
		// is called without an isAnimating check.
		GameManager.Instance.OnPlayerSurrender ();
		Hide (UIType.InGame);
		Show (UIType.Result);
		Trigger_Result_UpdateDist ();
		Trigger_Everyplay_Show ();
		StartCoroutine (Background (0.5f));
		AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Result_Menu());
	}
	
	/// <summary>
	/// Best and last distances come from the game manager, each shown with a metre suffix.
	/// </summary>
	public void Trigger_Result_UpdateDist()
	{
		_result_distbest.text = GameManager.Instance.BestDistance +" m" ;
		_result_disttotal.text = GameManager.Instance.LastDistance +" m";
	}
	/// <summary>
	/// Leaves the results for the title: hides the results and thumbnail and fades to opaque. After
	/// the outro it shows the title screen and re-runs the menu setup.
	/// </summary>
	public void Button_Result_Menu()
	{
		if (isAnimating) { return; }
		isAnimating = true;
		Hide (UIType.Result);
		Trigger_Everyplay_Hide ();
		StartCoroutine (Background (1.0f));
		onFinishCallback = () => {
			GameManager.Instance.ShowTitleScreen();
			Trigger_Menu_Init();
		};
		SoundManager.PlaySFX ("Button");
	}
	
	/// <summary>
	/// Restarts from the results after an opaque fade. The run already went through
	/// OnPlayerSurrender in Trigger_Result_Init, so only Restart is called in the continuation.
	/// </summary>
	public void Button_Result_Retry()
	{
		if (isAnimating) { return; }
		isAnimating = true;
		Hide (UIType.Result);
		Trigger_Everyplay_Hide ();
		StartCoroutine (Background (1.0f));
		AndroidManager.Instance.actionEscapeButton = null;
		onFinishCallback = () => {
			AndroidManager.Instance.actionEscapeButton = new System.Action( ()=>Button_InGame_Pause());
			GameManager.Instance.Restart();
			Show (UIType.InGame);
			StartCoroutine (Background (0.0f));
		};
		SoundManager.PlaySFX ("Accept");
	}
	
	public void Button_Result_Share()
	{
		// Posts a share whose message carries the last distance and the current world name. The
		// result callback is empty, so success or failure is ignored, and this handler has no
		// isAnimating check.
		GarnoviaFacebook.Instance.FBFeed ("https://play.google.com/store/apps/details?id=com.obsario.retrowings",
		                                  "Yay! I just flew "+GameManager.Instance.LastDistance+" meters in "+GameManager.Instance.worldname+" world on Retro Wings!", 
		                                  "Can you beat my best distance? Click here to download and play now!", 
		                                  "Retro Wings : Flappy Wings Aces",
		                                  "https://s3.amazonaws.com/fb-shares/retry_wings.png", 
		                                  (b,s)=>{ });
		SoundManager.PlaySFX ("Accept");
	}
	#endregion

	/// <summary>
	/// //////////////////////////	STARTMENU UI /////////////////////////////
	/// </summary>
	
	#region TRIGGERS
	public void Trigger_Coins_Update()
	{
		// Counter labels show plain numbers from the saved player data. Callers update them before
		// Show so the panel appears with current values.
		_coins_coin.text = GameData.Instance.playerData.Coins +"";
	}
	
	public void Trigger_Stars_Update()
	{
		_stars_star.text = GameData.Instance.playerData.Stars + "";
	}
	
	public void Trigger_Option_Init()
	{
		// Syncs each ON/OFF pair with the current setting so the options panel shows the real
		// state on entry.
		if (SoundManager.Instance.isEnableBGM ()) {
			_option_BGM_ON.SetActive (true);
			_option_BGM_OFF.SetActive (false);
		} else {
			_option_BGM_ON.SetActive (false);
			_option_BGM_OFF.SetActive (true);
		}
		
		if (SoundManager.Instance.isEnableSFX ()) {
			_option_SFX_ON.SetActive (true);
			_option_SFX_OFF.SetActive (false);
		} else {
			_option_SFX_ON.SetActive (false);
			_option_SFX_OFF.SetActive (true);
		}
		
		if (GarnoviaEveryplay.Instance.IsEnable) {
			_option_Everyplay_ON.SetActive (true);
			_option_Everyplay_OFF.SetActive (false);
		} else {
			_option_Everyplay_ON.SetActive (false);
			_option_Everyplay_OFF.SetActive (true);
		}
	}
	#endregion
	
	#region BUTTONS
	public void Button_Option_BGM()
	{
		// Turning music off stops playback before storing the setting. Turning it on stores the
		// setting first and then replays the last music track.
		if (SoundManager.Instance.isEnableBGM ()) {
			_option_BGM_ON.SetActive (false);
			_option_BGM_OFF.SetActive (true);
			SoundManager.PauseBGM (0f);
			SoundManager.Instance.SetBGM (false);
		} else {
			_option_BGM_ON.SetActive (true);
			_option_BGM_OFF.SetActive (false);
			SoundManager.Instance.SetBGM (true);
			SoundManager.PlayBGM(SoundManager.LastBGM);
		}
		SoundManager.PlaySFX ("Accept");	
	}
	
	public void Button_Option_SFX()
	{
		// Toggles sound effects. The confirmation sound below is requested after the new setting
		// is stored.
		if (SoundManager.Instance.isEnableSFX ()) {
			_option_SFX_ON.SetActive (false);
			_option_SFX_OFF.SetActive (true);
			SoundManager.Instance.SetSFX (false);
		} else {
			_option_SFX_ON.SetActive (true);
			_option_SFX_OFF.SetActive (false);
			SoundManager.Instance.SetSFX (true);
		}
		SoundManager.PlaySFX ("Accept");	
	}	
	
	public void Button_Option_Everyplay()
	{
		// Toggles the recording setting, which Trigger_Everyplay_Show and the watch and share
		// buttons check before acting.
		if (GarnoviaEveryplay.Instance.IsEnable) {
			_option_Everyplay_ON.SetActive (false);
			_option_Everyplay_OFF.SetActive (true);
			GarnoviaEveryplay.Instance.IsEnable = false;
		} else {
			_option_Everyplay_ON.SetActive (true);
			_option_Everyplay_OFF.SetActive (false);
			GarnoviaEveryplay.Instance.IsEnable = true;
		}
		SoundManager.PlaySFX ("Accept");
	}
	#endregion
	
	/// <summary>
	/// //////////////////////////	EXIT  ///////////////////////////////////
	/// </summary>
	#region BUTTONS
	public void Button_ExitPopup_Android()
	{
		// Back-button handler on the title screen. It makes the next back press answer No, and
		// shows the exit popup only if it is not already recorded as shown.
		if (isAnimating) { return; }
		SoundManager.PlaySFX ("Button");
		AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_ExitPopup_No());
		if (!uikey.Contains (UIType.ExitPopup.ToString())) {
			Show (UIType.ExitPopup);
		}
	}
	
	public void Button_ExitPopup_Yes()
	{
		// Quits the application; the button is locked while a transition runs.
		if (isAnimating) { return; }
		SoundManager.PlaySFX ("Accept");
		Application.Quit ();
	}
	
	public void Button_ExitPopup_No()
	{
		// Hides the exit popup and hands the back button back to Button_ExitPopup_Android.
		if (isAnimating) { return; }
		SoundManager.PlaySFX ("Button");
		Hide (UIType.ExitPopup);
		AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_ExitPopup_Android ());
	}
	#endregion
	
	/// <summary>
	/// ///////////////////////////// WORLD BUY  ////////////////////////////////
	/// </summary>
	#region TRIGGER
	WorldSelectorElement worldbuy;
	public void Trigger_Menu_Worldbuy_Init(WorldSelectorElement elem)
	{
		// Stores the element for the later purchase, fills the popup's price and star labels, and
		// shows the coins counter beside it. Back closes the popup.
		worldbuy = elem;
		_worldbuy_coins.text = elem.UnlockPrice + "";
		_worldbuy_stars.text = elem.LockedStar + "";
		Trigger_Coins_Update ();
		Show (UIType.Coins);
		Show (UIType.WorldBuyPopup);
		AndroidManager.Instance.actionEscapeButton = new System.Action ( ()=> Button_Menu_Worldbuy_Close ());
	}
	#endregion
	#region BUTTONS
	public void Button_Menu_Worldbuy_Buy()
	{
		// If the coins cover the unlock price, the world is added, the price deducted,
		// achievements updated and the data saved before the list refreshes and the popup closes;
		// with 30 coins and a price of 25, 5 remain. When the coins fall short, the popup, world
		// selector and stars counter close, and the money screen opens after the outro.
		if ( isAnimating ) { return; }
		GameData g = GameData.Instance;
		if (g.playerData.Coins >= worldbuy.UnlockPrice)
		{
			g.AddWorld(worldbuy.WorldName);
			g.playerData.Coins -= worldbuy.UnlockPrice;
			Instance.Trigger_Coins_Update();
			AchievementManager.Instance.UpdateBuy(worldbuy.UnlockPrice);
			g.Save();
			SoundManager.PlaySFX("Accept");
			WorldSelectorList.Instance.Refresh();
			// Sends one analytics value for each world entry whose name matches the bought world,
			// using that entry's ID.
			foreach(WorldProperties wp in GameData.Instance.worldList.worldList){
				if (wp.worldName == worldbuy.WorldName){
					GarnoviaGameAnalytics.SubmitValue("BuyUnlock:World", wp.worldID);
				}
			}
			Hide (UIType.Coins);
			Hide (UIType.WorldBuyPopup);
			AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Menu_Close ());
		}
		else
		{
			isAnimating = true;
			Hide(UIType.WorldBuyPopup);
			Hide(UIType.Menu_World);
			Hide(UIType.Stars);
			AndroidManager.Instance.actionEscapeButton = null;
			onFinishCallback = () => {
				AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Menu_Close ());
				Show(UIType.Menu_Money);
			};
			SoundManager.PlaySFX("Button");
		}
	}
	
	public void Button_Menu_Worldbuy_Close()
	{
		// Closes the popup and the coins counter without a purchase; back then closes the side
		// panel.
		if ( isAnimating ) { return; }
		Hide (UIType.Coins);
		Hide (UIType.WorldBuyPopup);
		AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Menu_Close ());
		SoundManager.PlaySFX ("Button");
	}
    #endregion
	
	/// <summary>
	/// ///////////////////////////// PLANE BUY  ////////////////////////////////
	/// </summary>
	#region TRIGGER
	PlaneSelectorElement planebuy;
	
	public void Trigger_Menu_Planebuy_Init(PlaneSelectorElement elem)
	{
		// Same setup as the world popup, for a plane element.
		planebuy = elem;
		_planebuy_coins.text = elem.UnlockPrice + "";
		_planebuy_stars.text = elem.LockedStar + "";
		Trigger_Coins_Update ();
		Show (UIType.Coins);
		Show (UIType.PlaneBuyPopup);
		AndroidManager.Instance.actionEscapeButton = new System.Action ( ()=> Button_Menu_Planebuy_Close ());
	}
	#endregion
	#region BUTTONS
	public void Button_Menu_Planebuy_Buy()
	{
		// Same purchase flow as worlds, keyed by PlaneID. On success only the popup is hidden, so
		// the coins counter stays on screen with the plane selector.
		if (isAnimating) { return; }
		GameData g = GameData.Instance;
		if (g.playerData.Coins >= planebuy.UnlockPrice)
		{
			g.AddPlane(planebuy.PlaneID);
			g.playerData.Coins -= planebuy.UnlockPrice;
			Instance.Trigger_Coins_Update();
			AchievementManager.Instance.UpdateBuy(planebuy.UnlockPrice);
			g.Save();
			SoundManager.PlaySFX("Accept");
			PlaneSelectorList.Instance.Refresh();
			GarnoviaGameAnalytics.SubmitValue("BuyUnlock:Plane", planebuy.PlaneID);
			Hide(UIType.PlaneBuyPopup);
			AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Menu_Close ());
		}
		else
		{
			isAnimating = true;
			Hide(UIType.PlaneBuyPopup);
			Hide(UIType.Menu_Plane);
			Hide(UIType.Stars);
			AndroidManager.Instance.actionEscapeButton = null;
			onFinishCallback = () => {
				AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Menu_Close ());
				Show(UIType.Menu_Money);
			};
			SoundManager.PlaySFX("Button");
		}
	}
	
	public void Button_Menu_Planebuy_Close()
	{
		if ( isAnimating ) { return; }
		Hide (UIType.Coins);
		Hide (UIType.PlaneBuyPopup);
		AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Menu_Close ());
		SoundManager.PlaySFX ("Button");
	}
    #endregion

	/// <summary>
	/// /////////////////////// MENU MONEY /////////////////////////
	/// </summary>
	
	public void Button_Monetization_Free()
	{
		// Offers a free coin for watching an ad. Without a cached interstitial it requests one,
		// logs a failed watch and shows a connection alert. With one it shows the ad, logs a
		// success, and adds one coin and saves right away rather than waiting for the ad to close.
		if (isAnimating) { return; }
		SoundManager.PlaySFX ("Accept");
		if (!Chartboost.CBBinding.hasCachedInterstitial (null)) {
			GarnoviaChartboost.Instance.CacheAd ();
			GarnoviaGameAnalytics.SubmitIncreasement ("IAP:WatchAd:Failed", 1f);
			GameUIAlert.Instance.Setup(()=>{ 
				GameUIAlert.Instance.Hide(null);
				SoundManager.PlaySFX ("Accept");
				AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Menu_Close());}, 
			                           "Please check your internet connection and try again", "okay");
			// Back is disabled while the alert appears. Afterwards back hides the alert and, once
			// it is hidden, makes back close the side panel again.
			AndroidManager.Instance.actionEscapeButton = null;
			GameUIAlert.Instance.Show(() => {
				AndroidManager.Instance.actionEscapeButton = new System.Action(()=>{SoundManager.PlaySFX ("Button");
					GameUIAlert.Instance.Hide(() => {AndroidManager.Instance.actionEscapeButton = new System.Action( ()=> Button_Menu_Close ());});
					AndroidManager.Instance.actionEscapeButton = null;});
			});
		} else {
			GarnoviaChartboost.Instance.ShowAd ();
			GarnoviaGameAnalytics.SubmitIncreasement ("IAP:WatchAd:Success", 1f);
			GameData.Instance.playerData.Coins +=1;
			GameData.Instance.Save ();
			Trigger_Coins_Update ();
		}
	}
	
	public void Button_Monetication_Buy1()
	{
		// Each buy button passes a product identifier to GameData.MonetizationPurchaseAndConsume,
		// which carries out the purchase.
		if (isAnimating) { return; }
		SoundManager.PlaySFX ("Accept");
		GameData.Instance.MonetizationPurchaseAndConsume ("25coins");
	}
	
	public void Button_Monetication_Buy2()
	{
		if (isAnimating) { return; }
		SoundManager.PlaySFX ("Accept");
		GameData.Instance.MonetizationPurchaseAndConsume ("100coins");
	}
	
	public void Button_Monetication_Buy3()
	{
		if (isAnimating) { return; }
		SoundManager.PlaySFX ("Accept");
		GameData.Instance.MonetizationPurchaseAndConsume ("400coins");
	}
	
	
	public void Button_Monetication_BuyRemoveAds()
	{
		// The remove-ads purchase goes through the same call with its own product identifier.
		if (isAnimating) { return; }
		SoundManager.PlaySFX ("Accept");
		GameData.Instance.MonetizationPurchaseAndConsume ("managedremoveads");
	}

	/// <summary>
	/// ////////////////////////RESULT EVERYPLAY//////////////////////
	/// </summary>
	#region triggers
	public void Trigger_Everyplay_Show()
	{
		// Does nothing while recording is disabled. Otherwise it loads the thumbnail and shows its
		// panel only when loading reports completion.
		if (!GarnoviaEveryplay.Instance.IsEnable) {
			return;
		}
		GarnoviaEveryplay.Instance.LoadThumbnail (() => { Show(UIType.EveryplayThumbnail); });

	}
	public void Trigger_Everyplay_Hide()
	{
		// Hide leaves the Animator alone when the thumbnail was never shown, so this is safe to
		// call whether or not it appeared.
		Hide (UIType.EveryplayThumbnail);
	}
	#endregion
	#region BUTTONS
	public void Button_Everyplay_Watch()
	{
		// Replays the last recording only when recording is enabled and supported on the device.
		// The sound plays whenever the setting is enabled, even without device support.
		if (isAnimating) { return; }
		if (!GarnoviaEveryplay.Instance.IsEnable) {
			return;
		}
		if (Everyplay.IsRecordingSupported ()) {
			Everyplay.PlayLastRecording ();
		}
		SoundManager.PlaySFX ("Accept");
	}
	
	public void Button_Everyplay_Share()
	{
		// Opens the sharing dialog for the recording under the same conditions as
		// Button_Everyplay_Watch.
		if (isAnimating) { return; }
		if (!GarnoviaEveryplay.Instance.IsEnable) {
			return;
		}
		if (Everyplay.IsRecordingSupported ()) {
			Everyplay.ShowSharingModal ();
		}
		SoundManager.PlaySFX ("Accept");
	}
	#endregion
}
