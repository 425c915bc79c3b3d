/*
 * Animates a level result dialog. ShowScore stores target values and starts a coroutine that
 * counts score, time and thigh count up from zero each frame by IndependentTime. For win dialogs
 * it then lights up to three teeth half a second apart, each with a sparkle and a fanfare.
 * OnEnable zeroes the counters and, for win dialogs, sets the title from the current level number
 * and turns every tooth off, so the dialog has to be enabled before ShowScore is called.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
// ReSharper disable once CheckNamespace
public class ScoreDialogScript : MonoBehaviour
{
    public TypogenicText scoreText;
    public TypogenicText timeText;
    public TypogenicText thighText;
    public TypogenicText titleText;
    
    float targetScore;
    float targetTime;
    float targetThighsCount;
   
    float score;
    float time;
    float thighsCount;

    int teethsCount;

    public bool winDialog = true;

    public Sprite toothOff, toothOn;
    public Transform teeths;

    void OnEnable()
    {
        thighsCount = time = score = targetThighsCount = targetTime = targetScore = 0;

        if ( winDialog )
        {
            if ( !titleText )
            {
                titleText = transform.Find( "Texts/TitleText" ).GetComponent<TypogenicText>();
            }
            titleText.Text = "Level " + GameManagerScript.CurrentLevelNumber + " COMPLETE";
            foreach ( Transform t in teeths )
            {
                t.GetComponent<SpriteRenderer>().sprite = toothOff;
            }
        }
    }

    public void ShowScore( float score, float time, float thighsCount, int teeths = 1 )
    {
        
        // Clamping caps the number of teeth lit at three, and 0 lights none.
        this.teethsCount = Mathf.Clamp(teeths,0,3);
        targetScore = score;
        targetTime = time;
        targetThighsCount = thighsCount;
       
        StartCoroutine( ShowScore() );
    }


    IEnumerator ShowScore()
    {
        score = time = thighsCount = 0;

        float scoreSpeed, timeSpeed, thighsSpeed;

        // Each speed equals its target per second, so each counter reaches its target in about one
        // second. The minimums keep small targets moving, so a score of 4 climbs at 10 per second
        // and arrives in 0.4 s.
        scoreSpeed = Mathf.Max( 10, targetScore );
        timeSpeed = Mathf.Max( 1, targetTime );
        thighsSpeed = Mathf.Max( 0.1f, targetThighsCount );
        do
        {
            // The loop yields before its first update, so even zero targets take one frame;
            // MoveTowards lands exactly on its target, which lets the float equality checks end
            // the loop.
            yield return 0;

            score = Mathf.MoveTowards( score, targetScore, scoreSpeed * IndependentTime.deltaTime );
            scoreText.Text = "Score " + Mathf.Round( score );
            time = Mathf.MoveTowards( time, targetTime, timeSpeed * IndependentTime.deltaTime );
            // Shows minutes and zero-padded seconds, so 125 seconds becomes 2:05.
            timeText.Text = string.Format( "{0:0}:{1:00}", Mathf.Floor( time / 60 ), Mathf.Floor( time % 60 ) );
            thighsCount = Mathf.MoveTowards( thighsCount, targetThighsCount, thighsSpeed * IndependentTime.deltaTime );
            thighText.Text = Mathf.Round(thighsCount) + "";

        } while ( score != targetScore || time != targetTime || thighsCount != targetThighsCount );

        if ( winDialog )
        {
            float delay = 0;
            // Lights teeth in child order for as many as were earned, with delays of 0, 0.5 and 1
            // second.
            foreach (Transform t in teeths)
            {
                if (teethsCount > 0)
                {
                    StartCoroutine(ShowTooth(delay, t));

                    delay += 0.5f;
                    teethsCount--;
                }
                else
                    break;
            }
        }
    }

    /// <summary>
    /// Advances the particle system manually by IndependentTime.deltaTime, children included and
    /// without restarting. Each frame starts a fresh coroutine until the given time runs out, and
    /// then the system is deactivated.
    /// </summary>
    IEnumerator ShowStar ( ParticleSystem system, float timeleft )
    {
        if ( ( timeleft -= IndependentTime.deltaTime ) > 0 )
        {
            yield return 0;
            system.Simulate( IndependentTime.deltaTime, true, false );
            StartCoroutine( ShowStar( system, timeleft ) );
        }
        else
        {
            system.gameObject.SetActive( false );
        }

    }

    IEnumerator ShowTooth (float delay, Transform item)
    {
        float start = 0;
        ParticleSystem system = item.FindChild("ToothStar").GetComponent<ParticleSystem>();

        // Waits out the staggered delay, measured with IndependentTime, before switching the
        // sprite on.
        while ((start += IndependentTime.deltaTime) < delay)
        {
            yield return 0;
        }

        item.GetComponent<SpriteRenderer>().sprite = toothOn;
        system.gameObject.SetActive(true);
        system.Play();

        GameManagerScript.Instance.PlayPauseSoundEffect(DinoRunner.SoundNames.Fanfar);

        StartCoroutine(ShowStar(system, 0.6f));
    }
}
