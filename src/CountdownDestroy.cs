using UnityEngine;

public class CountdownDestroy : MonoBehaviour {
	
	public float countdownSecond;
	// Use this for initialization
	void Start () {
		// Delay counts from Start and removes the whole GameObject, not just this component.
		DestroyObject(this.gameObject,countdownSecond);
	}
}
