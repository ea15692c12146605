using System;
using System.Collections.Generic;

/// <summary>
/// One statistic of the catalogue. headerStatus is its key in PlayerData.Status, and a stringFomat
/// of "TimeSpan" shows it as hh:mm:ss.
/// </summary>
[Serializable]
public class AchievementHeaderProperty {
	public string headerNameKey;
	public string headerProgressKey;
	public string headerStatus;
	public string stringFomat;
	public List<AchievementProperty> achievementProperty;
}
