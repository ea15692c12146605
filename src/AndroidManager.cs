/*
 * Keeps one AndroidManager alive across scene loads and, while IsEnable is true, calls
 * actionEscapeButton on the frame Escape goes down. Unity also reports the Android back key as
 * Escape. Awake adopts a component placed in a scene only if no instance exists yet; otherwise
 * Instance or RequestInstance creates one on a new object.
 */
using UnityEngine;
using System;

[AddComponentMenu("TalteBex/Android Manager")]
public class AndroidManager : MonoBehaviour {
	private static AndroidManager _instance = null;
	/// <summary>
	/// The `!_instance` test uses Unity's object comparison, so a destroyed instance also leads to
	/// a fresh one being created.
	/// </summary>
	public static AndroidManager Instance { get {
		if(!_instance) {
				GameObject obj = new GameObject();
				obj.name = "Android Controller (Instance)";
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent(typeof(AndroidManager)) as AndroidManager;
			}
			return _instance;
		}
	}
	private static void RequestInstance() {
		if(!_instance) {
			GameObject obj = new GameObject();
			obj.name = "Android Controller (Request)";
			DontDestroyOnLoad(obj);
			_instance = obj.AddComponent(typeof(AndroidManager)) as AndroidManager;
		}
	}
	public static bool Check() {
		if(!_instance) {
			return false;
		} else {
			return true;
		}
	}
	// Set screen escape button action.
	public Action actionEscapeButton;
	// Check is android manager enamble.
	public bool IsEnable;
	// Awake.
	void Awake() {
		if(!_instance) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	// Update look for escape button.
	void Update() {
		// IsEnable defaults to false, so escape handling stays off until something sets it.
		if(IsEnable) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				if(!_instance) {
					RequestInstance();
				}
				if(actionEscapeButton != null) {
					actionEscapeButton();
				}
			}
		}
	}
}
