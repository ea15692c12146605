/*
 * Component offering four public cheat entry points for other objects to call, plus an integer
 * press counter.
 */
using UnityEngine;

public class GameCheater : MonoBehaviour
{
    int pressCount = 0;

    public void ActiveCheatAchievement()
    {
    }

    public void ActiveCheatCoins()
    {
    }

    public void ActiveCheatPlane()
    {
    }

    public void ActiveCheatWorld()
    {
    }
}
