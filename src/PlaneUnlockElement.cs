/*
 * The "buy all planes" card at the end of the plane list. Refresh enables the buy button only when
 * four things hold: the AllPlanes achievement is not recorded, the "allplane" item is reported
 * available, the network is up and VersionControl reports the latest version. Otherwise the button
 * is disabled and the widget overlay is shown. OnButtonNoBuyPressed picks one of three GameControl
 * messages.
 */
using UnityEngine;

public class PlaneUnlockElement : MonoBehaviour {

	[SerializeField] UIButton buyButton;
	[SerializeField] GameObject widget;
	
	[SerializeField] LocalizationKey LCK_Header;
	[SerializeField] LocalizationKey LCK_Buy;
	
	[SerializeField] UIDragScrollView[] scrollview;
	
	bool isAlreadyBuyAllPlane = false;
	
	void Awake() {
		GameUI<PlaneUnlockElement>.Instance = this;
	}
	
	public void Set() {
        foreach (UIDragScrollView ds in scrollview) ds.scrollView = GameUI<GameUIPlaneSelection>.Instance.planeList.scrollview;
        UpdateLocalization();
		Refresh();
	}
    	
	public void Refresh() {
		bool isConnectedToInternet = NetworkAbility.isNetworkAvailable;
		bool isLatest = VersionControl.isLatest;
		
		// Ownership of all planes is read from the "AllPlanes" achievement flag, with false as the
		// default.
		if (Singleton<GameData>.Instance.GetAchievement("AllPlanes", false) == true) {
			buyButton.isEnabled = false;
			widget.SetActive(true);
		} else if (JalnovexAndroidIAP.IsItemAvailable("allplane") && isConnectedToInternet && isLatest) {
			buyButton.isEnabled = true;
			widget.SetActive(false);
		} else {
			buyButton.isEnabled = false;
			widget.SetActive(true);
		}
	}
	
	public void UpdateLocalization() {
		LCK_Header.Set("STORE_ALLPLANES");
		LCK_Buy.Set("STORE_BUTTON_PAY1", "4.99");
	}
	
	public void OnButtonUnlockClick() {
		if (GameUIManager.IsAnimating == true) return;
		Singleton<GameControl>.Instance.GetAllPlane();		
		SoundManager.PlaySFX("Accept");
	}
	
	public void OnButtonNoBuyPressed() {
		if (GameUIManager.IsAnimating == true) return;
		SoundManager.PlaySFX("Accept");
		
		// Checks in the same order as Refresh, ownership first, then the network. The item and
		// version checks play no part here.
		if (Singleton<GameData>.Instance.GetAchievement("AllPlanes", false) == true) {
			Singleton<GameControl>.Instance.AlreadyBuy();
		} else if (NetworkAbility.isNetworkAvailable) {
			Singleton<GameControl>.Instance.NoBuy();
		} else {
			Singleton<GameControl>.Instance.ShowNoInternet();
		}
	}

}
