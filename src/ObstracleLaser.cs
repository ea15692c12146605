/*
 * Cycles a laser between firing and charging by swapping the update delegate. Firing shows it
 * solid with its trigger on while its x scale shrinks to 0 over timeShoot. Charging shows it at
 * 0.1 alpha with the trigger off while the width grows back over timeDelay.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class ObstracleLaser : MonoBehaviour
{
    public float timeDelay;
    public float timeShoot;

    delegate void UpdateAction();

    float time;
    bool shoot;

    Collider2D trigger;
    SpriteRenderer sprite;

    Vector3 oldScale, newScale;
    Color oldColor, newColor;

    UpdateAction updateAction;
    // Use this for initialization
    void Start()
    {
        // With both durations at 0, the laser keeps its authored state.
        if (timeDelay == 0 && timeShoot == 0)
        {
            enabled = false;
            return;
        }

        trigger = GetComponent<Collider2D>();
        sprite = GetComponent<SpriteRenderer>();

        time = 0;
        oldScale = transform.localScale;
        newScale = new Vector3(0, oldScale.y, oldScale.z);

        oldColor = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);
        newColor = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.1f);

        updateAction = Fire;  

    }

    void Update()
    {
        time += Time.deltaTime;
        updateAction();
    }

	void Fire()
	{
        sprite.color = oldColor;
        trigger.enabled = true;

        if (time < timeShoot)
		{
			float timeFactor = Mathf.Clamp01(time / (timeShoot));
			
			transform.localScale = Vector3.Lerp(oldScale, newScale, timeFactor);
			
		} else {
			// Time restarts at 0 for each phase, so each Lerp starts from a factor of 0.
			time = 0;
			updateAction = Charge;
		}
	}

	void Charge()
	{
        sprite.color = newColor;
        trigger.enabled = false;

		if (time < timeDelay)
		{
			float timeFactor = Mathf.Clamp01(time / (timeDelay));
			
			transform.localScale = Vector3.Lerp(newScale, oldScale, timeFactor);
			
		} else {
			time = 0;
			updateAction = Fire;
		}
	}
}
