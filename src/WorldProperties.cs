/*
 * Serializable record of one world's ID, name, coins and stars.
 */
using System;

[Serializable]
public class WorldProperties
{
    #region Public Fields

    public int worldID;
    public string worldName;
    public int worldCoins;
    public int worldStars;

    #endregion
}
