/*
 * When the player's trigger enters this obstacle, it writes a value into the game manager's
 * gameplayTag dictionary under key. The inspector flags choose a string or an int value, and
 * string wins when both are set. isIncreasement chooses between adding to an existing entry and
 * replacing it. A missing key is always created with the plain value.
 */
using UnityEngine;

/// <summary>
/// 用来调整玩家内部参数的障碍物
/// </summary>
public class ObstracleTag : MonoBehaviour
{
    public string key;
    public bool isIncreasement = false;
    public bool isStringValue;
    public string stringValue;
    public bool isIntValue;
    public int intValue;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            //修改玩家属性
            Debug.Log("YEAH!");
            NewGameManager manager = Singleton<NewGameManager>.Instance;
            if (manager.gameplayTag.ContainsKey(key))
            {
                // Increment mode applies only to an existing entry, and the stored object must
                // already hold the matching type.
                if (isStringValue)
                {
                    if (isIncreasement)
                    {
                        // Strings concatenate, so an entry "A" with stringValue "B" becomes "AB";
                        // a non-string stored value makes this cast throw.
                        manager.gameplayTag[key] = (string)manager.gameplayTag[key] + stringValue;
                    }
                    else {
                        manager.gameplayTag[key] = stringValue;
                    }
                }
                else if (isIntValue)
                {
                    if (isIncreasement)
                    {
                        // Ints add, so a stored 3 with intValue 5 gives 8; a stored value that is
                        // not a boxed int makes the unboxing cast throw.
                        manager.gameplayTag[key] = (int)manager.gameplayTag[key] + intValue;
                    }
                    else {
                        manager.gameplayTag[key] = intValue;
                    }
                }
            }
            else {
                // A new key ignores isIncreasement, and with neither flag set nothing is added.
                if (isStringValue)
                {
                    manager.gameplayTag.Add(key, stringValue);
                }
                else if (isIntValue)
                {
                    manager.gameplayTag.Add(key, intValue);
                }
            }
        }
    }
}
