// Stand-in for the GooglePlayDownloader plug-in (Android APK expansion files): unless the engine stand-in
// plays an Android device (UNITY_PLATFORM=Android), nothing waits for an expansion file. The paths answer
// as a device without expansion files does: the expansion folder is obb/ under the persistent data folder,
// and an .obb file is found only if one lies there (the engine stand-in's WWW loads no file:// address, so
// loading it fails).
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static string GetExpansionFilePath()
	{
		return Path.Combine(Application.persistentDataPath, "obb");
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return FindObb(expansionFilePath, "main.");
	}

	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return FindObb(expansionFilePath, "patch.");
	}

	public static void FetchOBB()
	{
		Debug.Log("GooglePlayDownloader: no Google Play here to fetch an expansion file from");
	}

	private static string FindObb(string folder, string kind)
	{
		return Directory.Exists(folder) ? Directory.GetFiles(folder, kind + "*.obb").FirstOrDefault() : null;
	}
}
