/*
 * Displays one achievement row. Set stores the property, fills the localized text, then calls
 * Refresh. Refresh picks the star sprite, the background colour and the cleared marker from
 * whether GameData reports the achievement as achieved.
 */
using UnityEngine;

public class AchievementElement : MonoBehaviour 
{
	[SerializeField] private GameObject cleared = null;
	[SerializeField] private UISprite bg = null;
	[SerializeField] private UISprite stars = null;

	[SerializeField] private Color cUnachieve = new Color32(0xFF,0xC0,0x40,0xFF);
	[SerializeField] private Color cAchieved = new Color32(0x40,0xC0,0x80,0xFF);

	[SerializeField] private LocalizationKey LCK_AchievementText = null;
	[SerializeField] private LocalizationKey LCK_Cleared = null;

	private AchievementProperty achievementProperty = null;

	/// <summary>
	/// Must run before Refresh or UpdateLocalization, since both read achievementProperty.
	/// </summary>
	public void Set(AchievementProperty achievement)
	{
		achievementProperty = achievement;
		UpdateLocalization();
		Refresh();
	}

	public void Refresh()
	{
		// The sprite name is the prefix plus the star count, e.g. a star value of 3 selects
		// "achievement3".
		stars.spriteName = "achievement"+achievementProperty.achievementStar;
		
		if(GameData.Instance.GetAchievement(achievementProperty.achievementID))
		{
			bg.color = cAchieved;
			cleared.SetActive(true);
		}

		else
		{
			bg.color = cUnachieve;
			cleared.SetActive(false);
		}
	}

	public void UpdateLocalization()
	{
		// The name key is localized with the achievement parameter converted to a string as its
		// argument.
		LCK_AchievementText.Set(achievementProperty.achievementNameKey,(achievementProperty.achievememtParam).ToString());
		LCK_Cleared.Set("ACHIEVE_CLEARED");
	}
	
}
