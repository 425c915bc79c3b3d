/*
 * Runs the countdown animation stretched to the clock time and tells the parent dialog when it
 * ends.
 */
using UnityEngine;

public class ResurrectionClock : MonoBehaviour
{
    ResurrectionDialogScript controller;

    private float timeClock = 5f;

    void Start()
    {
        controller = GetComponentInParent<ResurrectionDialogScript>();
        // A speed of 0.2 makes a 1 s clip last 5 s.
        GetComponent<Animator>().speed = 1f / timeClock;
    }

    public void AnimatorEndTime()
    {
        // Relies on Start having found the dialog.
        controller.EndTime();
    }
}
