/*
 * Keeps a particle system aligned with the player plane. PlayParticle captures the player
 * transform and the layer offsets. After that, each Update either keeps this object's x and
 * follows the player's height and rotation (layer mode) or copies the player's position and
 * rotation (player mode), as chosen through Force. Nothing moves before PlayParticle, and
 * StopParticle halts the following.
 */
using UnityEngine;

public class PlaneParticles : MonoBehaviour
{
    public ParticleSystem particle;

    bool init = false;
    Vector3 rootSmokePosition;
    Vector3 rootPlayerPosition;
    Transform playerTransform;

    private delegate void UpdateAction();
    private UpdateAction updateAction;

    void Update()
    {
        if (init == false) return;
        updateAction();
    }

    void UpdateToLayer()
    {
        // Layer mode leaves x where Init placed it and adds the smoke layer's y offset to the
        // player's height.
        transform.position = new Vector3(transform.position.x, playerTransform.position.y + rootSmokePosition.y, 0);
        transform.rotation = playerTransform.rotation;
    }

    void UpdateToPlayer()
    {
        // Writes the player's world position into localPosition.
        transform.localPosition = playerTransform.position;
        transform.rotation = playerTransform.rotation;
    }

    void Init()
    {
        NewGameManager gameManager = Singleton<NewGameManager>.Instance;
        playerTransform = gameManager.player.transform;
        rootPlayerPosition = gameManager.layerPlayer.localPosition;
        rootSmokePosition = gameManager.layerSmoke.localPosition;
        // The start point is the sum of the player layer's and the smoke layer's local offsets.
        transform.position = new Vector3(
            rootPlayerPosition.x + rootSmokePosition.x,
            rootPlayerPosition.y + rootSmokePosition.y,
            0);
    }

    public void StopParticle()
    {
        init = false;
        particle.Stop();
    }

    public void PlayParticle()
    {
        Init();
        updateAction = UpdateToLayer;
        init = true;
        particle.Play();
    }

    public void Force(bool toPlayer)
    {
        // Force is ignored before PlayParticle or after StopParticle, and each PlayParticle resets
        // to layer mode.
        if (init == false) return;
        if (toPlayer == true)
        {
            updateAction = UpdateToPlayer;
        }
        else {
            updateAction = UpdateToLayer;
        }
    }
}
