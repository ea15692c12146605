/*
 * Builds the paged world list. RefreshData clears the grid, then walks the worlds, creating a
 * WorldSelectorSet page for every four. Each WorldSelectorElement card goes into its page's own
 * grid. Count ends as the number of pages, which the world selection screen uses to limit its
 * right cursor. Refresh and UpdateLocalization forward to every card and skip an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldSelectorList : MonoBehaviour {

	public UIScrollView scrollview;
	[SerializeField] UIGrid grid;
	[SerializeField] UICenterOnChild centerOnChild;
	[SerializeField] WorldSelectorSet group;
	[SerializeField] WorldSelectorElement prefab;
	
	List<WorldSelectorElement> selectorList = new List<WorldSelectorElement>();
	
	public int Count { get; private set; }
	
	void Start() {
		RefreshData();
		Refresh();
	}
	
	void RefreshData() {
		WorldData wd = Singleton<GameData>.Instance.worldData;
		selectorList = new List<WorldSelectorElement>();

		foreach (Transform child in grid.transform) Destroy(child.gameObject);
        
        // Count restarts at zero on each rebuild and grows only when a page closes. For example, 9
        // worlds give pages of 4, 4 and 1, so Count is 3.
        Count = 0;

        int slotInPage = 0;
        // A set is created for the first world and after each full page, so it exists before any
        // card needs it. With no worlds it stays null, and the final check skips it.
        WorldSelectorSet worldSelectorSet = null;

        foreach (WorldProperty world in wd.worldProperty)
        {
            if (slotInPage == 0) {
                worldSelectorSet = CreateSet();
            }
            GameObject obj = InstantiateAsChild(prefab.gameObject, worldSelectorSet.uiGrid.transform, Vector3.zero, Quaternion.identity);
            obj.transform.localScale = Vector3.one;

            WorldSelectorElement elem = obj.GetComponent<WorldSelectorElement>();
            elem.Set(world);
            selectorList.Add(elem);

            // After the fourth card, e.g. slotInPage 0..3, the page is closed: its grid is
            // repositioned and counted.
            if (slotInPage == 3)
            {
                slotInPage = 0;
                worldSelectorSet.uiGrid.Reposition();
                Count++;
            }
            else slotInPage++;
        }
        // A last page of fewer than four cards is closed as well.
        if (slotInPage > 0)
        {
            worldSelectorSet.uiGrid.Reposition();
            Count++;
        }
		
		// The outer grid is laid out only after every page has arranged its own cards.
		grid.Reposition();
		centerOnChild.Recenter();
	}

    WorldSelectorSet CreateSet() {
        // Each page is a copy of the group template, parented under this object.
        GameObject obj = InstantiateAsChild(group.gameObject, this.gameObject.transform, Vector3.zero, Quaternion.identity);
        obj.transform.localScale = Vector3.one;

        return obj.GetComponent<WorldSelectorSet>();
    }
	
	public void Refresh() {
		if (selectorList.Count == 0) return;
		
		foreach (WorldSelectorElement elem in selectorList) elem.Refresh();
	}
	
	public void UpdateLocalization() {
		if (selectorList.Count == 0) return;
		
		foreach (WorldSelectorElement elem in selectorList) elem.UpdateLocalization();
	}
	
	public GameObject InstantiateAsChild(GameObject instant, Transform parent, Vector3 position, Quaternion quaternion) {
		GameObject _instantiatedObject = Instantiate(instant) as GameObject;
		_instantiatedObject.transform.parent = parent.transform;
		_instantiatedObject.transform.localPosition = position;
		_instantiatedObject.transform.localRotation = quaternion;
		return _instantiatedObject;
	}
}
