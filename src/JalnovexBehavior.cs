using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class JalnovexBehavior : MonoBehaviour {
	private Transform cacheTrans;
	private GameObject cacheGameObj;
	// Subsitute for mono behavior with optimize memory.
	public new Transform transform { get {
		// Looked up once, then the cached reference is returned on every later read.
		if(cacheTrans == null) {
				cacheTrans = base.transform;
			}
			return cacheTrans;
		}
	}
	// Subsitute for mono behavior with optimize memory.
	public new GameObject gameObject { get {
		if(cacheGameObj == null) {
				cacheGameObj = base.gameObject;
			}
			return cacheGameObj;
		}
	}
	// Non-vector Over-lerping.
	public float OverLerp(float from, float to, float tween) {
		return from + (to - from) * tween;
	}
	// Vector3 Over-lerping.
	public Vector3 OverLerp(Vector3 from, Vector3 to, float tween) {
		return from + (to - from) * tween;
	}
	// Vector2 Over-lerping.
	public Vector3 OverLerp(Vector2 from, Vector2 to, float tween) {
		// The Vector2 result is widened to a Vector3 with z = 0.
		return from + (to - from) * tween;
	}
	// Deserialize Json from string to object.
	public T JsonToObject<T>(string json) {
		return JsonMapper.ToObject<T>(json);
	}
	// Serialize Json from object to string.
	public string ObjectToJson<T>(T obj) {
		return JsonMapper.ToJson(obj);
	}
	// Hot destroying child for optimzation.
	public void DestroyChild(Transform parent) {
		foreach(Transform child in parent) {
			// Destroy takes effect at the end of the frame, so the children stay under parent
			// until then.
			Destroy(child.gameObject);
		}
	}
	// Get interface component from object.
	public I GetInterfaceComponent<I>() where I : class {
		// Returns null when no component on this object implements I.
		return GetComponent(typeof(I)) as I;
	}
	// Find all objects and get interface component.
	public List<I> FindObjectsOfInterface<I>() where I : class {
		var monoBehaviours = FindObjectsOfType<MonoBehaviour>();
		var list = new List<I>();
		foreach(var behaviour in monoBehaviours) {
			// Each behaviour that implements I is added once.
			var instance = behaviour as I;
			if(instance != null) {
				list.Add(instance);
			}
		}
		return list;
	}
	// Set transform.position.x
	public void SetX(Transform transform, float x) {
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}
	// Set transform.position.y
	public void SetY(Transform transform, float y) {
		transform.position = new Vector3(transform.position.x, y, transform.position.z);
	}
	// Set transform.position.z
	public void SetZ(Transform transform, float z) {
		transform.position = new Vector3(transform.position.x, transform.position.y, z);
	}
	// Overload of GameObject.Instantiate for child generate.
	public void InstantiateAsChild(GameObject instant, GameObject parent) {
		var tempObj = Instantiate(instant, Vector3.zero, Quaternion.identity) as GameObject;
		// Parenting keeps the world position, so the position given is in world space, not local.
		tempObj.transform.parent = parent.transform;
	}
	// Overload of GameObject.Instantiate for child generate.
	public void InstantiateAsChild(GameObject instant, GameObject parent, Vector3 position, Quaternion quaternion) {
		var tempObj = Instantiate(instant, position, quaternion) as GameObject;
		tempObj.transform.parent = parent.transform;
	}
}
