/*
 * Shows one achievement header row. Set stores the header property, Refresh reads that header's
 * status counter from game data and formats it, and UpdateLocalization writes the name key and the
 * progress text into the two localization labels; Refresh and UpdateLocalization read the stored
 * header, so Set must run first.
 */
using UnityEngine;

public class AchievementSet : MonoBehaviour {
    public UITable uiTable;

    [SerializeField]
    private LocalizationKey LCK_Header = null;
    [SerializeField]
    private LocalizationKey LCK_Progress = null;

    private string progressFormat = string.Empty;

    AchievementHeaderProperty achievementHeaderPorperty;

    public void Set(AchievementHeaderProperty header) {
        achievementHeaderPorperty = header;

        Refresh();
    }

    public void Refresh() {
        int progress = Singleton<GameData>.Instance.GetStatus(achievementHeaderPorperty.headerStatus, 0);

        // A "TimeSpan" format treats the counter as seconds, so 3725 becomes 01:02:05; any other
        // format prints the plain integer.
        if (achievementHeaderPorperty.stringFomat == "TimeSpan") {
            progressFormat = new System.TimeSpan(0, 0, progress).ToString();
        } else
        {
            progressFormat = progress.ToString();
        }

        UpdateLocalization();
    }
    
    public void UpdateLocalization() {
        LCK_Header.Set(achievementHeaderPorperty.headerNameKey);
        LCK_Progress.Set(achievementHeaderPorperty.headerProgressKey, progressFormat);
    }

    /// <summary>
    /// Clones the prefab under parent, so position and rotation are local to parent, and returns
    /// the clone.
    /// </summary>
    public GameObject InstantiateAsChild(GameObject instant, Transform parent, Vector3 position, Quaternion quaternion) {
        GameObject UIObject = Instantiate(instant) as GameObject;
        UIObject.transform.parent = parent.transform;
        UIObject.transform.localPosition = position;
        UIObject.transform.localRotation = quaternion;

        return UIObject;
    }
}
