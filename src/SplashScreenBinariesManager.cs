/*
 * Holds back the main menu on Android split-APK builds until the main OBB expansion file is found
 * and loaded. Off Android, or with splitApkBinary false, Update goes straight to
 * LoadMainMenuScene. Otherwise Update resolves the expansion paths every frame and starts
 * loadLevel once if the main file already exists; while it is missing, Update shows the info text
 * and download button. Every route ends in WaitForAnimation, which waits for the intro flag on
 * SplashScreenController before changing scene.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class SplashScreenBinariesManager : GUIController {

	private string expPath;
	private string logtxt;
	private bool alreadyLogged;
	private bool downloadStarted;
	private TypogenicText InfoText;
	private SplashScreenController splashScreenController;
	private GameObject DownloadButton;
	private string mainPath;
	public GameObject IntroContainer;
	
	private bool loadingStarted;
	
	private string nextScene = "SplashScreenScene";
	private bool splitApkBinary = true;
	
	private void log(string t)
	{
		logtxt += t + "\n";
		print("MYLOG " + t);
	}

	void Awake ( )
	{
		// Screens narrower than 1300 pixels use masterTextureLimit 1, which drops the top mip
		// level and halves texture resolution.
		if (Camera.main.camera.pixelWidth < 1300)
			QualitySettings.masterTextureLimit = 1;
		else QualitySettings.masterTextureLimit = 0;
		
		InfoText = GameObject.Find("InfoText").GetComponent<TypogenicText>();
		splashScreenController = FindObjectOfType<SplashScreenController>();
		
		InfoText.gameObject.SetActive(false);
		DownloadButton = GameObject.Find("DownloadButton");
		DownloadButton.gameObject.SetActive(false);

		Instance = this;
		if (!splitApkBinary)
			LoadMainMenuScene();
		
	}
	
	/// <summary>
	/// loadingStarted makes the scene change start only once, although Update calls this every
	/// frame off Android.
	/// </summary>
	void LoadMainMenuScene()
	{
		if (!loadingStarted)
		{
			loadingStarted = true;
			StartCoroutine(WaitForAnimation());	
		}
	}
	
	IEnumerator WaitForAnimation()
	{
		while(!splashScreenController.introAnimationFinished)
			yield return new WaitForSeconds(0.2f);
			
		Debug.Log("FindObjectOfType<ScreenFaderController>().goToNextScene(Constants.GAME_SCENE_MAINMENU);");
		FindObjectOfType<ScreenFaderController>().goToNextScene(Constants.GAME_SCENE_MAINMENU);
	 
	}
	
	void Update()
	{
		if (!GooglePlayDownloader.RunningOnAndroid() || !splitApkBinary)
		{
			InfoText.gameObject.SetActive(false);
			DownloadButton.SetActive(false);
			LoadMainMenuScene();
			return;
		}
		
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null) {
			InfoText.gameObject.SetActive(true);
			InfoText.Text = "External storage is not available!";
		}
		else
		{
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
			
			if (!alreadyLogged)
			{
				alreadyLogged = true;
				log("expPath = " + expPath);
				log("Main = " + mainPath);
				log("Main = " + (mainPath != null ? mainPath.Substring(expPath.Length) : null));
				// The first frame with a valid expPath starts loading only if the main file is
				// already present; otherwise the download button has to start it.
				if (mainPath != null)
					StartCoroutine(loadLevel());
			}
			
			if (mainPath == null)
			{
				InfoText.gameObject.SetActive(true);
				DownloadButton.SetActive(true);
			}
		}
	}
    
	protected IEnumerator loadLevel() 
	{
		do
		{
			yield return new WaitForSeconds (0.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			log("waiting mainPath " + mainPath);
		} while (mainPath == null);
		if (!downloadStarted)
		{
			downloadStarted = true;
			string uri = "file://" + mainPath;
			log("downloading " + uri);
			WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
			yield return www;
			
			if (www.error != null)
			{
				log("wwww error " + www.error);
				downloadStarted = false;
				InfoText.gameObject.SetActive(true);
				DownloadButton.SetActive(true);
			}
			else
				LoadMainMenuScene();
		}
    }
	
	/// <summary>
	/// Any button name starts the fetch; it hides the button and then polls through loadLevel.
	/// </summary>
	public override void  ButtonClick (string name)
	{
		DownloadButton.SetActive(false);
		InfoText.gameObject.SetActive(true);
		GooglePlayDownloader.FetchOBB();
		StartCoroutine(loadLevel());
	}
}
