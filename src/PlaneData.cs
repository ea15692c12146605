/*
 * Describes the plane catalogue as a ScriptableObject list of per-plane entries, each with unlock
 * costs, prefabs, effects and sounds. GameData walks this list when granting all planes and skips
 * the entries flagged hidden or coming soon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlaneData : ScriptableObject {
	public List<PlaneProperty> planeProperty;
}

[Serializable]
public class PlaneProperty {
	public int planeID;
	public string planeName;
	public string planeNameKey;
	public int unlockCoins;
	public int unlockStars;
	public PlaneControl plane;
	public PlaneParticles smoke;
	public GameObject explodeEffect;
	public AudioClip explodeSound;
	public AudioClip flyingSound;

	public bool isHidden;
	public bool isComingSoon;

	public PlaneProperty() {
		this.isHidden = false;
		this.isComingSoon = false;
	}
}
