/*
 * Configures the resurrection dialog each time it is shown. Whether extra lives remain decides
 * which icon, button and clock position appear. Whether a reward ad can be offered decides if a
 * third button appears and where the others sit. When time runs out, a continue click is reported
 * to the parent GUI controller.
 */
using UnityEngine;

public class ResurrectionDialogScript : MonoBehaviour
{
    private GUIController controller;

    private bool isExtraLifeLeft = true;

    private void Start()
    {
        controller = GetComponentInParent<GUIController>();
    }

    private void OnEnable()
    {
        // A count of 2 shows "EXTRA LIFE\n2 LEFT" with the heart and the extra-life button; 0
        // shows the egg and the resurrection button instead.
        float count = GameManagerScript.Instance.heroGameState.extraLifeCount;
        isExtraLifeLeft = count > 0;
        
        //-extra life left-----------------------------------------------------
        transform.Find("heart").gameObject.SetActive(isExtraLifeLeft);
        transform.Find("heart/CountText").GetComponent<TypogenicText>().Text = "EXTRA LIFE\n" + count +" LEFT";

        transform.Find("egg").gameObject.SetActive(!isExtraLifeLeft);
        //-buttons--------------------------------------------------------
        GameObject buttonExtraLife = transform.Find("BtnResDialogExtraLife").gameObject;
        GameObject buttonResurrection = transform.Find("BtnResDialogResurrection").gameObject;
        GameObject buttonGetAltLife = transform.Find("BtnResDialogGetFree").gameObject;

        buttonExtraLife.SetActive(isExtraLifeLeft);
        buttonResurrection.SetActive(!isExtraLifeLeft);

        // With a life left, the clock moves right and the ad button shows the extra-life icon;
        // otherwise the clock centres and it shows the resurrect icon.
        if (isExtraLifeLeft)
        {
            transform.Find("clock").transform.localPosition = new Vector3(1.85f, 1.58f);
            buttonGetAltLife.transform.Find("container/extraLife_icon").gameObject.SetActive(true);
            buttonGetAltLife.transform.Find("container/resurrect_icon").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("clock").transform.localPosition = new Vector3(0f, 1.58f);
            buttonGetAltLife.transform.Find("container/extraLife_icon").gameObject.SetActive(false);
            buttonGetAltLife.transform.Find("container/resurrect_icon").gameObject.SetActive(true);
        }

        // The ad button is offered only when resurrectAdsCounter is 0 and an ad is ready; the main
        // buttons then move up to y −0.41 with their animators off, and otherwise sit at −1.4 with
        // animators on.
        if(GameManagerScript.Instance.resurrectAdsCounter == 0 && RewardAds.instance.adIsReady)
        {
            buttonGetAltLife.SetActive(true);
            buttonExtraLife.transform.localPosition = Vector3.down * 0.41f;
            buttonResurrection.transform.localPosition = Vector3.down * 0.41f;

            buttonExtraLife.GetComponent<Animator>().enabled = false;
            buttonResurrection.GetComponent<Animator>().enabled = false;
        }
        else
        {
            buttonGetAltLife.SetActive(false);
            buttonExtraLife.transform.localPosition = Vector3.down * 1.4f;
            buttonResurrection.transform.localPosition = Vector3.down * 1.4f;
            buttonExtraLife.GetComponent<Animator>().enabled = true;
            buttonResurrection.GetComponent<Animator>().enabled = true;
        }
    }

    public void EndTime()
    {
        // Timing out is handled as if the continue button were pressed.
        controller.ButtonClick("BtnResDialogContinue");
    }
}
