/*
 * Forwards Player-tagged 2D trigger entries to NewGameManager's finish handler.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.CompareTag("Player"))
		{
			Singleton<NewGameManager>.Instance.OnPlayerTouchFinish();
		}
	}
}
