using UnityEngine;

public class DestroySound : MonoBehaviour {
	
	public string soundName;
	/// <summary>
	/// Seconds left before the sound plays; counts down on unscaled time, so it still fires while
	/// the game is paused with timeScale 0.
	/// </summary>
	public float time;
	
	// Update is called once per frame
	void Update () {
		time -= Time.unscaledDeltaTime;
		
		if(time < 0)
		{
			SoundManager.PlaySFX(soundName);
			Destroy(this);
		}
	}
}
