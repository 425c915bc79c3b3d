/*
 * Calls Recycle on its GameObject after a fixed time, once the object has fallen behind the
 * camera, or on whichever happens first. recycleType chooses which of these apply each time the
 * object is enabled.
 */
using System.Collections;
using UnityEngine;

public class RecyclerScript : MonoBehaviour
{
    Transform cameraTransform;

    public float RecycleTime = 5f;

    public RecycleType recycleType = RecycleType.Distance;

    void OnEnable()
    {
        // Camera is fetched again on every enable.
        cameraTransform = Camera.main.transform;

        switch(recycleType)
        {
            case RecycleType.Time_:
                StartCoroutine(RecycleByTime());
                break;
            case RecycleType.Distance:
                StartCoroutine(CheckIfOutside());
                break;
            case RecycleType.TimeOrDistance:
                StartCoroutine(CheckIfOutside());
                StartCoroutine(RecycleByTime());
                break;
        }
    }

    IEnumerator RecycleByTime()
    {
        yield return new WaitForSeconds(RecycleTime);
        if(gameObject.activeInHierarchy)
        {
            gameObject.Recycle();
        }
    }

    IEnumerator CheckIfOutside()
    {
        // A 2 s grace period comes before the first check, and later checks run every 0.5 s.
        yield return new WaitForSeconds(2f);
        // Leaves the loop once x drops to the camera x minus DestroyBoundaryX, or once the object
        // is 40 or more units above or below the camera.
        while (cameraTransform.position.x - DinoRunner.Constants.DestroyBoundaryX < transform.position.x && Mathf.Abs(cameraTransform.position.y - transform.position.y) < 40f)
        {
            yield return new WaitForSeconds(0.5f);
        }

        if (gameObject.activeInHierarchy)
        {
            gameObject.Recycle();
        }
    }

    public enum RecycleType
    {
        Time_,
        Distance,
        TimeOrDistance
    }
}
