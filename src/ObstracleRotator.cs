/*
 * Spins the object around its z axis at speed full turns per second.
 */
using UnityEngine;

public class ObstracleRotator : MonoBehaviour
{
    public float speed = 1;

	void Update ()
    {
        float Angle = Time.deltaTime * speed * 360;
        transform.localRotation *= Quaternion.Euler(Vector3.forward * Angle);
    }
}
