/*
 * Pushes the player with the constant force direc on every physics step it stays inside this
 * trigger, except during post-resurrect invisibility; entering also plays the wind sound.
 */
using UnityEngine;

public class ObstracleWindZone : MonoBehaviour
{
    public Vector2 direc;

    private Rigidbody2D playerRigi;
    private PlaneControl player;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            SoundManager.PlaySFX("WindZone");
            // Components are cached from the first player to enter and reused afterwards, and
            // OnTriggerStay2D depends on that cache being filled.
            if (!player)
            {
                player = other.GetComponent<PlaneControl>();
                playerRigi = other.gameObject.rigidbody2D;
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !player.deadInvisible)
        {
            playerRigi.AddForce(direc);
        }
    }
}
