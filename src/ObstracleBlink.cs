/*
 * Makes a group of obstacles blink on a fixed period. In toggle mode it switches the listed
 * objects on and off every speed seconds. In line mode it instead makes child sprites solid with
 * colliders on, then faint with colliders off half a period later.
 */
using UnityEngine;

public class ObstracleBlink : MonoBehaviour {
    public GameObject[] gameobj;
    public SpriteRenderer[] sprite;
    public float speed = 1;

    public bool isActiveFirst;

    public bool isActiveLine;

    Collider2D[] collider;

    bool IsVisible = false;

    float time;
    float timeFactor;

    // Use this for initialization
    void Start () {
        // The inspector's sprite list is replaced by every SpriteRenderer found in the children.
        sprite = GetComponentsInChildren<SpriteRenderer>();
        collider = GetComponentsInChildren<Collider2D>();

        if (isActiveFirst)
        {
            IsVisible = true;
        }
        else
        {
            IsVisible = false;
        }

        // Objects are set active only when isActiveFirst is set. Otherwise they keep their scene
        // state, and the first toggle turns them on.
        if (isActiveFirst)
        {
            foreach (GameObject go in gameobj)
            {
                go.SetActive(IsVisible);
            }
        }

        if (isActiveLine)
        {
            Fade();
        }
    }
	
	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;

        timeFactor = Mathf.Clamp01(time / speed);

        // Reached once time reaches speed, so speed 1 fires about once a second; time then
        // restarts at 0.
        if (timeFactor == 1)
        {
            if (isActiveLine)
            {
                Fade();
            }
            else
            {
                IsVisible = !IsVisible;
                foreach (GameObject go in gameobj)
                {
                    go.SetActive(IsVisible);
                }
            }
            time = 0;
        }
        }



    public void Fade()
    {
        foreach (SpriteRenderer spriteRenderer in sprite)
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1f);
        }

        foreach (Collider2D col in collider)
        {
            col.enabled = true;
        }
        // Switches back to 0.3 alpha with colliders off halfway to the next Fade.
        Invoke("UnFade", speed / 2);
    }

    public void UnFade()
    {
        foreach (SpriteRenderer spriteRenderer in sprite)
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0.3f);
        }

        foreach (Collider2D col in collider)
        {
            col.enabled = false;
        }
    }
}
