using System;

/// <summary>
/// One tier of a statistic. achievementID is its key in PlayerData.Achievement, achievementStar the
/// stars it gives (1 to 3) and achievememtParam the threshold shown in its text.
/// </summary>
[Serializable]
public class AchievementProperty {
	public string achievementID;
	public string achievementNameKey;
	public int achievememtParam;
	public int achievementStar;
}
