/*
 * Plays one randomly chosen blood effect from bloodArray, turned to a random angle about the z
 * axis, with a matching sound: the object named blood_2 gets the claw sound and every other one a
 * random blood sound.
 */
using UnityEngine;

public class BloodController : MonoBehaviour {

    public GameObject[] bloodArray;

    void Start() {
    }

    public void showRandomBlood() {
        // The int overload excludes the upper bound, so any index of the array can be picked.
        int tmpRand = Random.Range(0, bloodArray.Length);
        bloodArray[tmpRand].transform.rotation = Quaternion.AngleAxis(Random.Range(0, 360), Vector3.forward);
        bloodArray[tmpRand].GetComponent<Animator>().Play("show");

        if (bloodArray[tmpRand].name == "blood_2")
        {
            GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.ClawSound_1);
        }
        else
        {
            GameManagerScript.Instance.PlayRandomBloodSound();
        }
        
    }
}
