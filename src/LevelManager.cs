/*
 * Tracks how far the world has scrolled and keeps the scenery layers, the smoke layer and the
 * player in step with that distance. Restart must run first, because it collects the SceneryLayer
 * children that Update and MoveSceneryLayer iterate.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
    public bool isTrackingPlayer = true;

	private float worldScrollSpeed;
	private float totalDistance;
	public float TotalDistance{get{return totalDistance;}}

	private SceneryLayer[] scenery;

    private NewGameManager gameManager;
    
	void Start () {
	    gameManager = Singleton<NewGameManager>.Instance;
	}

	public void Restart () {
        gameManager		= Singleton<NewGameManager>.Instance;
		isTrackingPlayer = true;

		scenery = GetComponentsInChildren<SceneryLayer>();
		totalDistance = 0;

		// Three separate passes: every layer restarts before any finite layer disables its
		// follower, and blocks are placed at speed 0 last.
		foreach(SceneryLayer layer in scenery) layer.Restart();
		foreach(SceneryLayer layer in scenery) if(!layer.isInfinite) layer.DisableNextLayer();
		foreach (SceneryLayer layer in scenery) layer.UpdateBlocks(0);
	}

	public void MoveSceneryLayer(float distance, bool isBackward){
		if(isBackward) totalDistance -= distance; else totalDistance += distance;
		foreach(SceneryLayer layer in scenery) layer.MoveBlock(distance);
	}

    void Update()
    {
        if (gameManager.IsPaused || gameManager.IsGameOver)
            return;

        // The scroll speed is the player's horizontal velocity, integrated with smoothed frame
        // time into the total distance.
        worldScrollSpeed        = gameManager.player.rigidbody2D.velocity.x;

        float speed				= (gameManager.IsPaused || gameManager.IsGameOver) ? 0 : worldScrollSpeed;
        totalDistance			+= speed * Time.smoothDeltaTime;
        
        // After the finish sets this false, distance still grows, but layers, smoke and player are
        // no longer moved.
        if(!isTrackingPlayer)	return;

        foreach(SceneryLayer layer in scenery)	layer.UpdateBlocks(speed);

		Vector3 pLayerSmoke		= gameManager.layerSmoke.position;
		// The smoke layer's x follows the total distance.
		pLayerSmoke.x			= totalDistance;
		gameManager.layerSmoke.position = pLayerSmoke;

        Vector3 pPlayer         = gameManager.player.transform.position;
        pPlayer.x               = gameManager.layerPlayer.transform.position.x;
        gameManager.player.transform.position = pPlayer;
    }
}
