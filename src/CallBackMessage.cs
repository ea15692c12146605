/*
 * Relays OnCallback to the method named methodName on target, ignoring missing receivers.
 */
using UnityEngine;

public class CallBackMessage : MonoBehaviour {	
	public GameObject target;
	public string methodName;
	public CallBackMessage () {
	}
	public void OnCallback()
	{
		target.SendMessage(methodName,SendMessageOptions.DontRequireReceiver);
	}	
}
