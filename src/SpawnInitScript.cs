/*
 * Moves the object's local position by initialTranslateVector each time Initialize is called.
 */
using UnityEngine;

public class SpawnInitScript : MonoBehaviour
{
    public Vector3 initialTranslateVector;



    public void Initialize()
    {

        this.transform.localPosition += initialTranslateVector;
  
    }


}
