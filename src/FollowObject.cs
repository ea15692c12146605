/*
 * Copies the target's world position onto this object every frame.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour {

    public Transform target;

    private void Update()
    {
        transform.position = target.position;
    }
}
