/*
 * Spawns a timed series of random firework prefabs along the bottom edge of the main orthographic
 * camera, then invokes fireworkFinishCallback once the series ends. Show restarts the coroutine,
 * so calling it again begins a fresh series.
 */
using UnityEngine;
using System.Collections;
using System;

public class FinishFireworks : MonoBehaviour {

	[SerializeField] private GameObject[] fireworkList;
	public int fireworkCount = 5;
	public float minTime = 0.2f, maxTime = 1.0f;
	public Action fireworkFinishCallback;
	
	public void Show()
	{
		// Stopping by name first keeps two spawn loops from running at once.
		StopCoroutine("FireworkUpdate");
		StartCoroutine("FireworkUpdate");
	}
	
	IEnumerator FireworkUpdate()
	{
		int spawned = 0;
		while(spawned < fireworkCount)
		{
			int index = JalnovexTools.RandomRange(0, fireworkList.Length-1);
			float delay = UnityEngine.Random.Range(minTime, maxTime);
			// orthographicSize is half the view height, so x spans ±that value; with a size of 5,
			// x falls in -5..5 and y is fixed at -5.
			float x = UnityEngine.Random.Range(-Camera.main.orthographicSize, Camera.main.orthographicSize);
			Vector3 position = new Vector3(x, -Camera.main.orthographicSize, 0);
			Instantiate(fireworkList[index], position, Quaternion.identity);
			spawned++;
			// The wait runs after each spawn, the last included, so the callback comes one delay
			// after the final firework.
			yield return new WaitForSeconds(delay);
		}
		
		if(fireworkFinishCallback != null) fireworkFinishCallback();
	}
}
