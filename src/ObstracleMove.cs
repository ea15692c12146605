/*
 * Moves the object back and forth between its starting local position and start plus toPosition,
 * taking speed seconds for each leg.
 */
using UnityEngine;

public class ObstracleMove : MonoBehaviour
{   
    public Vector2 toPosition;
    public float speed = 1;

    float time;
    float timeFactor;

    Vector2 startPosition;

    bool reverse;

    void Start()
    {
        startPosition = transform.localPosition;
    }

	void Update ()
	{
        if (!reverse)
        {
            time += Time.deltaTime;
            timeFactor = Mathf.Clamp01(time / speed);
            transform.localPosition = Vector2.Lerp(startPosition, startPosition + toPosition, timeFactor);
            if (timeFactor == 1)
            {
                reverse = true;
            }
        }else
        {
            // Time now runs back down, so the same Lerp retraces the path until the factor reaches
            // 0.
            time -= Time.deltaTime;
            timeFactor = Mathf.Clamp01(time / speed);
            transform.localPosition = Vector2.Lerp(startPosition, startPosition + toPosition, timeFactor);
            if (timeFactor == 0)
            {
                reverse = false;
            }
        }
	}

}
