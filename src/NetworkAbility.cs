/*
 * Decides whether the network is usable. The connection type must be allowed by the serialized
 * flags, and a ping to the configured address must then return within the time limit. The result
 * is stored in the static isNetworkAvailable and handed to the callback given to Check. That
 * happens either at once or later from a coroutine.
 */
using UnityEngine;
using System;
using System.Collections;

public class NetworkAbility : MonoBehaviour 
{
	[SerializeField]
	private bool allowWLAN = true;
	[SerializeField]
	private bool allowRoaming = true;
	[SerializeField]
	private string pingAddress = "8.8.8.8";
	[SerializeField]
	private float waitingTime = 5.0f;

	private Action<bool> actionCallback;

	private static NetworkAbility _instance = null;
	public static NetworkAbility Instance {
		get { return RequestInstance (); }
		set { _instance = value; }
	}

	private static NetworkAbility RequestInstance()
	{
		if (_instance == null) 
		{
			GameObject containObject = new GameObject {name = "NetworkAbility"};
			_instance = containObject.AddComponent<NetworkAbility> ();	
		}

		return _instance;
	}

    public static bool isNetworkAvailable { get; private set; }

    private void Awake()
	{
		if (!_instance)
			_instance = this;
	}

	public void Check (Action<bool> callback){
		// Only one callback is kept; a new Check made before the ping finishes sends the pending
		// result to the new caller.
		actionCallback = callback;

		bool isAllow;
		switch (Application.internetReachability) {
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			isAllow = allowRoaming;
			break;
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			isAllow = allowWLAN;
			break;
		default:
			isAllow = false;
			break;
		}

		if (isAllow) {
			StartCoroutine (Ping ());
		}else {
            isNetworkAvailable = false;
            actionCallback(false);
		}
	}

	private IEnumerator Ping(){
		Ping ping = new Ping (pingAddress);
		float waitStartTime = Time.time;
		while (!ping.isDone) {
			
			// The timeout is measured in scaled game time, so it stalls while the time scale is
			// zero.
			if(Time.time - waitStartTime > waitingTime){
                isNetworkAvailable = false;
                actionCallback(false);
				yield break;
			}
			
			yield return ping;
		}
			// Only a reply counts as success: a ping that got none has a time of -1.
            isNetworkAvailable = ping.time >= 0;
			actionCallback (isNetworkAvailable);
	}
}
