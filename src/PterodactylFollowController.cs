/*
 * Drives a flying enemy through four states: waiting above view, trailing the hero, diving at it,
 * and flying off, after which it deactivates itself. Each movement is a coroutine that yields,
 * does one step and starts a fresh copy of itself while its flag or state still allows it.
 * CheckHeroPos polls every 0.1 s and launches the follow and attack timers once the hero is 10
 * units to the right. AnimatorEndAttack starts the fly-away, and the poller deactivates the object
 * once it is back near its start height.
 */
using System.Collections;
using UnityEngine;
using DinoRunner;

public class PterodactylFollowController : MonoBehaviour
{
    //Rigidbody
    private Rigidbody2D rigBody;
    float maxSpeed = 7f;
    bool isFlightRight;
    bool isAttack;
    bool isFliesAway;
    public FlightState currentState;

    Camera mainCamera;
    Animator anim;
    float heroDistance;
    /// <summary>
    /// Height held while following; yPosStart is the height it starts at and must climb back to
    /// before deactivating.
    /// </summary>
    float yPos = 3.28f;
    float yPosStart = 7.8f;
    float smoothTime = 0.3f;
    /// <summary>
    /// SmoothDamp's running velocity, passed by ref to every mover, so speed carries over from one
    /// phase into the next.
    /// </summary>
    Vector3 velocity = Vector3.zero;
    Transform heroTransform;
    float basePos;
    bool isSoundPlayed;

    // Use this for initialization
    void Awake()
    {
        anim = GetComponent<Animator>();
        mainCamera = Camera.main;
        rigBody = rigidbody2D;
        heroTransform = GameObject.FindGameObjectWithTag("Hero").transform;
        StartCoroutine(Init());
    }

    void OnEnable()
    {
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        yield return 0;
        // Resets to the start height but keeps the current x.
        transform.position = new Vector3(transform.position.x, yPosStart);
        isFlightRight = false;
        isAttack = false;
        isFliesAway = false;
        isSoundPlayed = false;
        currentState = PterodactylFollowController.FlightState.WaitForStart;
        StartCoroutine(CheckHeroPos(0.1f));
    }

    IEnumerator CheckHeroPos(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Negative when the hero is to the right; pterodactyl at x 0 and hero at x 12 gives -12,
        // which passes the -10 test and starts the chase.
        heroDistance = transform.position.x - heroTransform.position.x;
        switch(currentState)
        {
            case FlightState.WaitForStart:
                if (heroDistance <= -10)
                {
                    currentState = FlightState.FlightRight;
                    isFlightRight = true;
                    StartCoroutine(FlightRight());
                    // Runs alongside the follow loop, so following lasts 1.5 to 2.5 s before the
                    // dive.
                    StartCoroutine(WaitForAttack(Random.Range(1.5f, 2.5f)));
                }
                // Every branch reschedules the poll except the fly-away exit below.
                StartCoroutine(CheckHeroPos(waitTime));
                break;
            case FlightState.FlightRight:
                StartCoroutine(CheckHeroPos(waitTime));
                break;
            case FlightState.Attack:
                StartCoroutine(CheckHeroPos(waitTime));
                break;
            case FlightState.FliesAway:
                // Counts as home once within 0.1 of the start height.
                if (transform.position.y >= yPosStart - 0.1f)
                {
                    // Ends the fly-away mover and the poller before deactivating; OnEnable
                    // restarts everything next time.
                    StopAllCoroutines();
                    currentState = FlightState.WaitForStart;
                    gameObject.SetActive(false);
                }
                else
                {
                    StartCoroutine(CheckHeroPos(waitTime));
                }
                break;
        }
    }

    IEnumerator FlightRight()
    {
        yield return 0f;
        // One step per frame toward a point 1.8 units behind the hero at following height; the
        // loop ends when WaitForAttack clears isFlightRight.
        transform.position = Vector3.SmoothDamp(transform.position, new Vector3(heroTransform.position.x - 1.8f, yPos), ref velocity, smoothTime);
        if(isFlightRight)
        {
            StartCoroutine(FlightRight());
        }
    }

    IEnumerator WaitForAttack(float wait)
    {
        // Sound cue fires wait − 2 s in, so a 2.2 s wait plays it after 0.2 s.
        StartCoroutine(DelaySound(wait - 2f));
        yield return new WaitForSeconds(wait);
        // Ends the follow loop and is the condition that keeps AttackFromLeft repeating.
        currentState = FlightState.Attack;
        isFlightRight = false;
        StartCoroutine(AttackFromLeft());
        anim.SetTrigger("Attack");
    }

    IEnumerator DelaySound(float wait)
    {
        yield return new WaitForSeconds(wait);
        playAttackSound();
    }

    IEnumerator AttackFromLeft()
    {
        yield return 0;
        // Aims 4 units ahead of and 1 unit above the hero.
        transform.position = Vector3.SmoothDamp(transform.position, new Vector3(heroTransform.position.x + 4f, heroTransform.position.y + 1f), ref velocity, smoothTime);
        if(currentState == FlightState.Attack)
            StartCoroutine(AttackFromLeft());
    }

    IEnumerator FlyAwayFromLeft()
    {
        yield return 0;
        // Heads 14 units ahead of the hero at start height, with doubled smoothing time, so the
        // exit is slower than the approach.
        transform.position = Vector3.SmoothDamp(transform.position, new Vector3(heroTransform.position.x + 14f, yPosStart), ref velocity, smoothTime * 2);
        if(currentState == FlightState.FliesAway)
            StartCoroutine(FlyAwayFromLeft());
    }

    void startAttack()
    {
        isAttack = true;
        isFlightRight = false;
        // basePos is set only here and is the reference height BackToBasePose rises from.
        basePos = gameObject.transform.position.y;
        anim.SetTrigger("Attack");
    }

    IEnumerator DelayAttack(float wait)
    {
        yield return new WaitForSeconds(wait);
        anim.SetTrigger("Attack");
    }


    void EndAttack ()
    {
        isAttack = false;
        isFliesAway = true;
    }

    public void AnimatorEndAttack()
    {
        currentState = FlightState.FliesAway;
        // Leaving the Attack state stops AttackFromLeft after its next step; this loop then runs
        // until CheckHeroPos sees the start height.
        StartCoroutine(FlyAwayFromLeft());
    }

    void BackToBasePose ()
    {
        // Rises to 2 units above basePos over 1 s while tilting to -20 degrees.
        iTween.MoveTo(gameObject, iTween.Hash("y", basePos + 2f, "time", 1f, "easetype", "easeOutQuad"));
        iTween.RotateTo(gameObject, iTween.Hash("z", -20f, "time", 0.1f, "easetype", "easeOutQuad"));
    }

    public void AnimatorAttackSound()
    {
    }

    void playAttackSound()
    {
        isSoundPlayed = true;
        GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.PteroStart);
    }

    public enum FlightState
    {
        WaitForStart = 0,
        FlightRight = 1,
        Attack = 2,
        FliesAway = 3
    }
}
