/*
 * Describes worlds as a ScriptableObject asset holding a serializable list of WorldProperty
 * entries, each with its scene, level data and unlock requirements.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldData : ScriptableObject {
    public List<WorldProperty> worldProperty;
}

[System.Serializable]
public class WorldProperty {
    public int worldID;
    public string worldName;
    public string worldNameKey;
    public string sceneName;
    public LevelData levelData;
    public int unlockCoins;
    public int unlockDistance;
    public int[] unlockNextWorldID;
    public bool isComingSoon;
}
