/*
 * One card in the plane list. Set stores the plane, points the card's drag areas at the plane
 * selection scroll view, fills the labels and calls Refresh. Refresh grants and saves any plane
 * whose star requirement is met, then activates exactly one of three overlays. Selecting an owned
 * plane stores it, applies it through NewGameManager, saves and refreshes the whole plane screen.
 */
using UnityEngine;

public class PlaneSelectorElement : MonoBehaviour {

	[SerializeField] GameObject unselect;
	[SerializeField] GameObject selected;
	[SerializeField] GameObject unlocked;
	
	[SerializeField] UISprite planeSprite;
	[SerializeField] UILabel labelCoins;
	
	[SerializeField] LocalizationKey LCK_planeName;
	[SerializeField] LocalizationKey LCK_planeUnselect;
	[SerializeField] LocalizationKey LCK_planeSelected;
	[SerializeField] LocalizationKey LCK_planeUnlocked_1;
	[SerializeField] LocalizationKey LCK_planeUnlocked_2;
	[SerializeField] UIDragScrollView[] scrollview;

	PlaneProperty planeProperty;
	
	public void Set(PlaneProperty plane) {
		planeProperty = plane;
        foreach (UIDragScrollView ds in scrollview) ds.scrollView = GameUI<GameUIPlaneSelection>.Instance.planeList.scrollview;
        UpdateLocalization();
		Refresh();
	}

	public void Refresh() {
		GameData gd = Singleton<GameData>.Instance;
		
		labelCoins.text = planeProperty.unlockCoins + "";
		planeSprite.spriteName = planeProperty.planeName;
		
		// A plane is granted automatically once Stars reaches unlockStars: 12 stars against
		// unlockStars 10 adds it here. The ContainPlane check stops later refreshes from adding
		// and saving it again.
		if (gd.playerData.Stars >= planeProperty.unlockStars) {
			if (gd.ContainPlane(planeProperty.planeID) == false) {
				gd.AddPlane(planeProperty.planeID);
				gd.Save();
			}
		}
		
		// The current plane takes precedence over the owned state, so the equipped plane shows
		// only the selected overlay.
		if (gd.playerData.PlaneID == planeProperty.planeID) {
			unselect.SetActive(false);
			selected.SetActive(true);
			unlocked.SetActive(false);
		} else if (gd.ContainPlane(planeProperty.planeID) == true) {
			unselect.SetActive(true);
			selected.SetActive(false);
			unlocked.SetActive(false);
		} else {
			unselect.SetActive(false);
			selected.SetActive(false);
			unlocked.SetActive(true);
		}
	}
	
	public void UpdateLocalization() {
		// The key is cleared first, then the label text is overwritten with planeNameKey itself.
		LCK_planeName.Set("");
		LCK_planeName.text = planeProperty.planeNameKey;
		LCK_planeUnselect.Set("PLANE_ISSELECT");
		LCK_planeSelected.Set("PLANE_SELECTED");
		LCK_planeUnlocked_1.Set("PLANE_UNLOCK_1");
		LCK_planeUnlocked_2.Set("PLANE_UNLOCK_2");
	}
	
	public void OnButtonSelectClick() {
		GameData gd = Singleton<GameData>.Instance;
		
		// Clicks on planes the player doesn't own do nothing here; buying goes through
		// OnButtonUnlockClick.
		if (gd.ContainPlane(planeProperty.planeID) == true) {
			gd.playerData.PlaneID = planeProperty.planeID;
			Singleton<NewGameManager>.Instance.SetPlane();
			
			gd.Save();
			
			SoundManager.PlaySFX("Accept");
			GameUI<GameUIPlaneSelection>.Instance.Refresh();
		}
	}
	
	public void OnButtonUnlockClick() {
		if (GameUIManager.IsAnimating == true) return;
		Singleton<GameControl>.Instance.PlaneBuy(planeProperty);
		SoundManager.PlaySFX("Accept");
	}
}
