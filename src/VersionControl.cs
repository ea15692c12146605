using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Downloads the number of the newest published version. The caller compares it with this build
/// and sets isLatest, which the store's paid offers require.
/// </summary>
public class VersionControl : MonoBehaviour
{
	public static string text;
	public static bool isLatest;

	private static VersionControl _instance = null;
	public static VersionControl Instance {
		get { return RequestInstance (); }
	}

	private static VersionControl RequestInstance()
	{
		if (_instance == null)
		{
			GameObject containObject = new GameObject {name = "VersionControl"};
			_instance = containObject.AddComponent<VersionControl> ();
		}

		return _instance;
	}

	private void Awake()
	{
		if (!_instance)
			_instance = this;
	}

	/// <summary>
	/// Answers false when the download fails, for example offline; text then keeps its last value.
	/// </summary>
	public void Load (string url, Action<bool> callback)
	{
		StartCoroutine (Download (url, callback));
	}

	private IEnumerator Download (string url, Action<bool> callback)
	{
		WWW www = new WWW (url);
		yield return www;

		if (string.IsNullOrEmpty (www.error))
		{
			text = www.text;
			callback (true);
		}
		else
		{
			Debug.Log ("VersionControl|error: " + www.error);
			callback (false);
		}
	}
}
