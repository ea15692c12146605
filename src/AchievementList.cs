/*
 * Builds the achievement screen from GameData. On Start it clears the table, creates one
 * AchievementSet per header and one AchievementElement per achievement under that set's own table,
 * then refreshes them all. The two lists keep the created components, so Refresh and
 * UpdateLocalization can forward to every set and then every element.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementList : MonoBehaviour 
{
	[SerializeField] private UITable uiTable = null;
	[SerializeField] private AchievementSet group = null;
	[SerializeField] private AchievementElement prefab = null;

	private List<AchievementSet> achievementSet = new List<AchievementSet>();
	private List<AchievementElement> achievementList = new List<AchievementElement>();

	void Start () 
	{
		RefreshData();
		Refresh();	
	}
	

	void RefreshData()
	{
		var achievementData = GameData.Instance.achievementData;
		achievementSet = new List<AchievementSet>();
		achievementList = new List<AchievementElement>();

		// Old children are destroyed so a rebuild does not stack duplicates. Unity defers Destroy
		// to the end of the frame, so they still exist while the new ones are added.
		foreach (Transform t in uiTable.transform) { Destroy(t.gameObject); }

		foreach(AchievementHeaderProperty header in achievementData.headerProperty)
		{
			var _set = InstantiateAsChild(group.gameObject, uiTable.transform,Vector3.zero,Quaternion.identity);
			// Assigning transform.parent keeps world scale, so local scale is reset to one under
			// the table.
			_set.transform.localScale = Vector3.one;
			var _setClass = _set.GetComponent<AchievementSet>();
			_setClass.Set(header);
			achievementSet.Add(_setClass);

			foreach(AchievementProperty achievement in header.achievementProperty)
			{
				var _element = InstantiateAsChild(prefab.gameObject, _setClass.uiTable.transform,Vector3.zero,Quaternion.identity);
				_element.transform.localScale = Vector3.one;
				var _elementClass = _element.GetComponent<AchievementElement>();
				_elementClass.Set(achievement);
				achievementList.Add(_elementClass);
			}
			// Flags the set's inner table to lay out its rows. The outer table is flagged once,
			// after all sets are filled.
			_setClass.uiTable.repositionNow = true;
		}
		uiTable.repositionNow = true;
	}

	public void Refresh()
	{
		// If either list is empty nothing refreshes; e.g. headers with no achievements leave the
		// sets unrefreshed too.
		if(achievementSet.Count == 0) return;
		if(achievementList.Count == 0) return;

		foreach(var set in achievementSet) set.Refresh();
		foreach(var element in achievementList) element.Refresh();
	}

	public void UpdateLocalization()
	{
		if(achievementSet.Count == 0) return;
		if(achievementList.Count == 0) return;
		
		foreach(var set in achievementSet) set.UpdateLocalization();
		foreach(var element in achievementList) element.UpdateLocalization();
	}

	public GameObject InstantiateAsChild(GameObject instant, Transform parent, Vector3 position, Quaternion quaternion)
    {
       	// Clones the template, then places it relative to the parent; callers pass zero and
       	// identity.
       	var clone = Instantiate(instant) as GameObject;
		clone.transform.parent = parent.transform;
		clone.transform.localPosition = position;
		clone.transform.localRotation = quaternion;
		return clone; 
    }

    
}
