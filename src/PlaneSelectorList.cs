/*
 * Builds the plane list. It destroys the wrap content's children, then creates a
 * PlaneSelectorElement for each plane in GameData, skipping hidden planes the player doesn't own.
 * After the cards it appends one PlaneUnlockElement, then lets the wrap content sort and the
 * centering component recenter. Refresh and UpdateLocalization pass through to every card and the
 * unlock card.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaneSelectorList : MonoBehaviour {

	public UIScrollView scrollview;
	
	[SerializeField] UIWrapContent warpContent;
	[SerializeField] UICenterOnChild centerOnChild;
	
	[SerializeField] PlaneSelectorElement prefabSelectorPlane;
	[SerializeField] PlaneUnlockElement prefabUnlockPlane;
	PlaneUnlockElement planeUnlockElem;
	
	List<PlaneSelectorElement> selectorList = new List<PlaneSelectorElement>();
	
	void Start() {
		RefreshData();
		Refresh();
	}
	
	void RefreshData() {
		PlaneData pd = Singleton<GameData>.Instance.planeData;
		selectorList = new List<PlaneSelectorElement>();

        foreach (Transform child in warpContent.transform) Destroy(child.gameObject);
		
		
		
		foreach (PlaneProperty plane in pd.planeProperty) {
			// A hidden plane appears only once the player owns it.
			if (plane.isHidden == true && Singleton<GameData>.Instance.ContainPlane(plane.planeID) == false) continue;
			// Cards are parented under this object, with scale reset to one after parenting.
			GameObject obj = InstantiateAsChild(prefabSelectorPlane.gameObject, this.gameObject.transform, Vector3.zero, Quaternion.identity);
			obj.transform.localScale = Vector3.one;
			
			PlaneSelectorElement elem = obj.GetComponent<PlaneSelectorElement>();
			elem.Set(plane);
			
			selectorList.Add(elem);
		}
		
		GameObject objUnlock = InstantiateAsChild(prefabUnlockPlane.gameObject, this.gameObject.transform, Vector3.zero, Quaternion.identity);
		objUnlock.transform.localScale = Vector3.one;
		
		planeUnlockElem = objUnlock.GetComponent<PlaneUnlockElement>();
		planeUnlockElem.Set();

		warpContent.SortBasedOnScrollMovement();
		warpContent.WrapContent();
		
		centerOnChild.Recenter();
	}
	
	public void Refresh() {
		// Returns before touching planeUnlockElem, which is only assigned by RefreshData.
		if (selectorList.Count == 0) return;
		
		foreach (PlaneSelectorElement elem in selectorList) elem.Refresh();
		planeUnlockElem.Refresh();
	}
	
	public void UpdateLocalization() {
		if (selectorList.Count == 0) return;
		
		foreach (PlaneSelectorElement elem in selectorList) elem.UpdateLocalization();
		planeUnlockElem.UpdateLocalization();
	}
	
	public GameObject InstantiateAsChild(GameObject instant, Transform parent, Vector3 position, Quaternion quaternion) {
		GameObject _instantiatedObject = Instantiate(instant) as GameObject;
		// Setting transform.parent keeps the world pose, so local position and rotation are then
		// set explicitly.
		_instantiatedObject.transform.parent = parent.transform;
		_instantiatedObject.transform.localPosition = position;
		_instantiatedObject.transform.localRotation = quaternion;
		return _instantiatedObject;
	}
}
