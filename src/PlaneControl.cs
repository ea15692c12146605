/*
 * Drives the player plane's physics, sound and life cycle. FixedUpdate runs manual input or
 * autopilot through updateAction, which the enableAutoPilot setter swaps. Both paths use Fly,
 * which gives thrust and nose-up torque, or a level push on the runway, and Fall, which adds
 * growing gravity, turns the nose toward the velocity and applies pitch drag. Touching Ground or
 * leaving the camera's vertical bounds kills the plane unless an invisibility flag is set, and
 * Dead reports to the game manager. Restart and Resurrect restore the plane, the latter with three
 * seconds of invisibility.
 */
using UnityEngine;
using System.Collections;

public class PlaneControl : MonoBehaviour
{
    public LayerMask runwayMask;
    public LayerMask groundMask;
    /// <summary>
    /// True during the post-resurrect grace period; it blocks ground crashes, off-screen deaths and
    /// wind zone forces.
    /// </summary>
    public bool deadInvisible = false;
    /// <summary>
    /// Blocks crash and fall deaths like deadInvisible; this class only ever clears it.
    /// </summary>
    public bool finishInvisible = false;
    public bool isDead = false;
    private bool _enableAutoPilot;
    /// <summary>
    /// Per-physics-step behaviour picked by enableAutoPilot; Awake assigns it before FixedUpdate
    /// can call it.
    /// </summary>
    private System.Action updateAction;

    private Animator anim;
    private Vector3 startPosition;
    private AudioSource audioSource;
    private NewGameManager gameManager;
    private SoundManager soundManager;
    private Quaternion velocityQuaternion = Quaternion.identity;
    /// <summary>
    /// One-slot buffer for the non-allocating runway overlap checks; only the returned hit count is
    /// read.
    /// </summary>
    private Collider2D[] runwayHits = new Collider2D[1];
    private float velocityDegree;
    private float aeroDrag;
    private float fallGravity;
    /// <summary>
    /// Grows while falling and serves as the Lerp factor that turns the nose toward the velocity;
    /// Fly and Resurrect reset it.
    /// </summary>
    private float lagTime;

    public float pullForce = 600f;
    public float dashForce = 128f;
    public float gravityForce = 256f;
    public float airForce = 128f;
    private float invisibleTime = 3f;
    private float playerSize = 0.5f;

    public bool enableAutoPilot
    {
        get
        {
            return _enableAutoPilot;
        }
        set
        {
            _enableAutoPilot = value;
            if (value == true)
            {
                updateAction = UpdateAutoPilot;
            }
            else {
                updateAction = UpdatePlayerControl;
            }
        }
    }

    void Awake()
    {
        soundManager = SoundManager.Instance;
        gameManager = Singleton<NewGameManager>.Instance;
        // The spawn point comes from the player layer, not from this object's own position.
        startPosition = gameManager.layerPlayer.position;
        anim = GetComponent<Animator>();
        audioSource = gameObject.GetComponent<AudioSource>();
        // Goes through the property rather than the field so that updateAction gets assigned.
        enableAutoPilot = false;
    }

    void Start()
    {
        audioSource.playOnAwake = false;
        audioSource.loop = true;
        deadInvisible = false;
        finishInvisible = false;
        isDead = false;
    }

    public void Restart()
    {
        audioSource.clip = gameManager.planeProperty.flyingSound;
        audioSource.loop = true;
        audioSource.Stop();
        transform.position = startPosition;
        rigidbody2D.angularVelocity = 0;
        rigidbody2D.velocity = Vector2.zero;
        transform.rotation = Quaternion.identity;
        deadInvisible = false;
        finishInvisible = false;
        isDead = false;
        anim.SetTrigger("Flying");
    }

    public void Resurrect()
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        audioSource.clip = gameManager.planeProperty.flyingSound;
        audioSource.loop = true;
        audioSource.Stop();
        // Reappears at y 0 in the start column with the nose up 30 degrees. With the default
        // dashForce of 128, the launch speed is 12.8 units per second along that heading.
        transform.position = new Vector3(startPosition.x, 0, startPosition.z);
        transform.rotation = Quaternion.AngleAxis(30f, Vector3.forward);
        rigidbody2D.angularVelocity = 0;
        rigidbody2D.velocity = transform.right * (dashForce / 10f);
        lagTime = 0f;
        fallGravity = 0f;
        isDead = false;
        // Stopping first restarts the grace period, so an earlier timer cannot clear deadInvisible
        // early.
        StopCoroutine("InvisibleTime");
        StartCoroutine("InvisibleTime");
    }

    IEnumerator InvisibleTime()
    {
        deadInvisible = true;
        anim.SetTrigger("Invisible");
        yield return new WaitForSeconds(invisibleTime);
        deadInvisible = false;
        anim.SetTrigger("Flying");
    }

    bool IsPlayerOffscreen()
    {
        // Orthographic size is half the view height, and the bounds are taken around y 0. With
        // size 5 and playerSize 0.5, death comes above 5.5 or below -5.5, once the plane has fully
        // left the view.
        float screenBottom = -Camera.main.orthographicSize;
        float screenTop = Camera.main.orthographicSize;
        return ((transform.position.y - playerSize > screenTop) ||
            (transform.position.y + playerSize < screenBottom));
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (isDead) return;
        // Only ground contact is gated by invisibility; coins are still collected while invisible.
        if (other.CompareTag("Ground") && !deadInvisible && !finishInvisible)
        {
            OnPlayerCrash();
        }
        if (other.CompareTag("Coin"))
        {
            SoundManager.PlaySFX("Accept");
            gameManager.CollectCoin();
            other.gameObject.SetActive(false);
        }
    }

    void OnPlayerCrash()
    {
        // The isDead guard stops a crash and an off-screen death in the same step from both
        // reporting.
        if (isDead) return;
        Dead();
        gameManager.OnPlayerCrash();
    }

    void OnPlayerFallDeath()
    {
        if (isDead) return;
        Dead();
        gameManager.OnPlayerFallDead();
    }

    void Dead()
    {
        isDead = true;
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.angularVelocity = 0f;
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        // The explosion plays on the same source as the flying loop, so it replaces the loop and
        // is skipped entirely when SFX is off.
        if (GameOption.OptionSFX)
        {
            audioSource.Stop();
            audioSource.clip = gameManager.planeProperty.explodeSound;
            audioSource.loop = false;
            audioSource.Play();
        }
        anim.SetTrigger("Idle");
    }

    void LateUpdate()
    {
        if (isDead) return;
        // Pausing only stops the flying loop; UpdatePlayerControl restarts it on the next held
        // press.
        if (gameManager.IsPaused && audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }

    void FixedUpdate()
    {
        if (isDead) return;
        // While paused or after game over, neither the controls nor the death checks run.
        if (gameManager.IsPaused || gameManager.IsGameOver) return;
        updateAction();
        if (IsPlayerOffscreen() && !deadInvisible && !finishInvisible)
        {
            OnPlayerFallDeath();
        }
    }

    void Fly()
    {
        // Holding resets the fall accumulators and zeroes velocity on each step, so thrust alone
        // sets motion and a release starts falling from rest.
        lagTime = 0f;
        fallGravity = 0f;
        rigidbody2D.velocity = Vector2.zero;
        // Probes 0.4 below the centre. Off the runway, the plane thrusts along its nose and gets
        // counterclockwise torque that raises the nose. On the runway, it is pushed straight right
        // and kept level. The factor deltaTime*60 is 1 at a 1/60 s step.
        if (Physics2D.OverlapCircleNonAlloc(transform.position + Vector3.down * 0.4f, 0.1f, runwayHits, runwayMask.value) == 0)
        {
            rigidbody2D.AddForce(transform.right * dashForce * Time.deltaTime * 60);
            rigidbody2D.AddTorque(pullForce * Time.deltaTime);
        }
        else {
            rigidbody2D.AddForce(Vector2.right * dashForce * Time.deltaTime * 60);
            transform.rotation = Quaternion.identity;
        }
    }

    void Fall()
    {
        // The factor rises by half the step time, so after about two seconds of falling it reaches
        // 1 and the nose locks onto the velocity direction.
        lagTime += Time.deltaTime / 2f;
        // The clamp limits only the per-step increment, so gravity keeps growing for the whole
        // fall: at a 0.02 s step with the default 256, it gains 5.12 per step.
        fallGravity += Mathf.Clamp(Time.deltaTime * gravityForce, 0, gravityForce);
        velocityDegree = Mathf.Atan2(rigidbody2D.velocity.y, rigidbody2D.velocity.x) * Mathf.Rad2Deg;
        velocityQuaternion = Quaternion.AngleAxis(velocityDegree, Vector3.forward);
        // RotateTowards with 360 degrees reaches the target in one call, so lagTime alone sets the
        // turn rate.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.RotateTowards(transform.rotation, velocityQuaternion, 360), lagTime);
        rigidbody2D.AddForce(-Vector2.up * fallGravity * Time.deltaTime);

        // Drag applies only when no runway lies one unit below. The sine of the pitch pushes left
        // when the nose is up and right when it is down: 30 degrees gives 0.5, and 330 gives -0.5.
        if (Physics2D.OverlapCircleNonAlloc(transform.position + Vector3.down * 1f, 0.1f, runwayHits, runwayMask.value) == 0)
        {
            aeroDrag = Mathf.Sin(transform.rotation.eulerAngles.z * Mathf.Deg2Rad);
            rigidbody2D.AddForce(Vector2.right * -aeroDrag * airForce * Time.deltaTime);
        }
    }

    void UpdatePlayerControl()
    {
        if (Input.GetMouseButton(0))
        {
            Fly();
            if (audioSource.isPlaying == false && GameOption.OptionSFX)
            {
                audioSource.Play();
            }
        }
        else {
            Fall();
            if (audioSource.isPlaying == true)
            {
                audioSource.Stop();
            }
        }
    }

    void UpdateAutoPilot()
    {
        if (transform.localPosition.y < 0f)
        {
            // Below local y 0, the autopilot climbs while the pitch is under 30 degrees or past
            // 180, which means nose down; otherwise it glides with Fall.
            if (transform.localRotation.eulerAngles.z < 30 || transform.localRotation.eulerAngles.z > 180f)
            {
                Fly();
                return;
            }
        }
        Fall();
    }
}
