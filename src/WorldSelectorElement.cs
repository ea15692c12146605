/*
 * One world card. Set stores the world, attaches the card's drag areas to the world selection
 * scroll view, fills the labels and refreshes. Refresh picks one of four states in this order:
 * coming soon, current world, owned, locked. It toggles five overlay objects and uses cLocked for
 * the sprite only in the locked state. Selecting an owned world writes WorldID, reconfigures
 * NewGameManager, resets the game, saves and refreshes the whole world screen.
 */
using UnityEngine;

public class WorldSelectorElement : MonoBehaviour {

	[SerializeField] GameObject unselect;
	[SerializeField] GameObject selected;
	[SerializeField] GameObject unlocked;
	[SerializeField] GameObject startgame;
	[SerializeField] GameObject comingSoon;
	
	[SerializeField] Color cContain;
	[SerializeField] Color cLocked;
	
	[SerializeField] UISprite worldSprite;
	
	[SerializeField] LocalizationKey LCK_WorldName;
	[SerializeField] LocalizationKey LCK_WorldUnlock;
	[SerializeField] LocalizationKey LCK_WorldComingSoon;
	[SerializeField] LocalizationKey LCK_WorldStart;
	[SerializeField] UIDragScrollView[] scrollview;
	
	WorldProperty worldProperty;
	
	public void Set(WorldProperty world) {
		worldProperty = world;
		foreach (UIDragScrollView ds in scrollview) ds.scrollView = GameUI<GameUIWorldSelection>.Instance.worldList.scrollview;
		UpdateLocalization();
		Refresh();
	}
	
	public void Refresh() {
		GameData gd = Singleton<GameData>.Instance;
		
		worldSprite.spriteName = worldProperty.worldName;
		
		// Coming soon is checked first, so it overrides even the current world or an owned one.
		if (worldProperty.isComingSoon == true) {
			unselect.SetActive(false);
			selected.SetActive(false);
			unlocked.SetActive(false);
			comingSoon.SetActive(true);
			startgame.SetActive(false);
			worldSprite.color = cContain;
		} else if (gd.playerData.WorldID == worldProperty.worldID) {
			unselect.SetActive(false);
			selected.SetActive(true);
			// The current world still shows startgame, like an owned one; only the selected and
			// unselect overlays differ.
			startgame.SetActive(true);
			unlocked.SetActive(false);
			comingSoon.SetActive(false);
			worldSprite.color = cContain;
		} else if (gd.ContainWorld(worldProperty.worldID) == true) {
			unselect.SetActive(true);
			selected.SetActive(false);
			unlocked.SetActive(false);
			comingSoon.SetActive(false);
			startgame.SetActive(true);
			worldSprite.color = cContain;
		} else {
			unselect.SetActive(false);
			selected.SetActive(false);
			unlocked.SetActive(true);
			comingSoon.SetActive(false);
			startgame.SetActive(false);
			worldSprite.color = cLocked;
		}
	}

	public void UpdateLocalization() {
		LCK_WorldName.Set(worldProperty.worldNameKey);
		LCK_WorldUnlock.Set("WORLD_UNLOCK");
		LCK_WorldComingSoon.Set("WORLD_COMINGSOON");
		LCK_WorldStart.Set("WORLD_STARTNOW");
	}
	
	public void OnButtonSelect() {
		if (GameUIManager.IsAnimating == true) return;

		GameData gd = Singleton<GameData>.Instance;
		
		// Clicks on worlds the player doesn't own are ignored; OnButtonUnlock is the purchase
		// path.
		if (gd.ContainWorld(worldProperty.worldID) == true) {
			gd.playerData.WorldID = worldProperty.worldID;
			// NewGameManager is updated after the new WorldID is written above, with the world and
			// game mode set before ResetGame.
			Singleton<NewGameManager>.Instance.SetWorld();
			Singleton<NewGameManager>.Instance.SetGameMode();
			Singleton<NewGameManager>.Instance.ResetGame();
			
			gd.Save();

			SoundManager.PlaySFX("Accept");

			GameUI<GameUIWorldSelection>.Instance.Refresh();
		}
	}
	
	public void OnButtonUnlock() {
		if (GameUIManager.IsAnimating == true) return;
		Singleton<GameControl>.Instance.WorldBuy(worldProperty);
		SoundManager.PlaySFX("Accept");
	}
	
	public void OnButtonStart() {
		if (GameUIManager.IsAnimating == true) return;
		
		SoundManager.PlaySFX("Accept");
		
		// There is no ownership check here; Refresh shows startgame only for the current world or
		// an owned one.
		Singleton<GameControl>.Instance.StartGameFromWorld(worldProperty);
	}
}
