/*
 * Relays the player's entry into this trigger by sending the message named key to target, with no
 * error if target has no handler.
 */
using UnityEngine;

/// <summary>
/// 连带式障碍组件
/// </summary>
public class ObstracleTrigger : MonoBehaviour
{
    public GameObject target;
    public string key;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            target.SendMessage(key, SendMessageOptions.DontRequireReceiver);
        }
    }
}
