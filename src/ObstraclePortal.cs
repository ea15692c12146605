/*
 * Teleports a Player-tagged collider to the linked portal and shifts the scenery by the x gap
 * minus the plane's diameter. isBackward is set when the destination lies at or beyond this
 * portal's x.
 */
using UnityEngine;

public class ObstraclePortal : MonoBehaviour
{
    public Transform destinationPortal;

	float distance;
    bool isBackward;

	// Use this for initialization
	void Start () {
		isBackward 				= false;
		distance 				= transform.position.x - destinationPortal.position.x;
		if(transform.position.x <= destinationPortal.position.x) isBackward = true;
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		if(other.CompareTag("Player"))
		{
			NewGameManager newGameManager   = Singleton<NewGameManager>.Instance;

			Vector2 pos						= destinationPortal.position;
	
			other.transform.position		= pos;
	        float planeWidth				= newGameManager.player.GetComponent<CircleCollider2D>().radius * 2;
			newGameManager.levelManager.MoveSceneryLayer(distance - planeWidth, isBackward);
		}
	}
}
