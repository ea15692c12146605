using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievement catalogue shown on the achievements screen: one header per statistic, each with
/// its tiers. The ids and thresholds must match those AchievementManager awards.
/// </summary>
public class AchievementData : ScriptableObject {
	public List<AchievementHeaderProperty> headerProperty;
}
